using CoreGraphics;
using Foundation;
using System;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using PianoCompanion.Screens;
using UIKit;
using Zendelix.Controls;
using PianoCompanion.Services;
using PianoCompanion.Helper;
using Zendelix.Services;
using Zendelix.Engine;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine;

namespace PianoCompanion
{
    public sealed partial class ReverseChords : BaseUIViewController, IReloadableData
    {
        private ChordsFilter _chordsFilter;
        private ChordsSplitView _container;
        private UIView favouritesContainer;
        private UIButton _btnStrictSearch;
        private UIButton _actionsButton;
        private ChordChooser _chordChooser;
        private VCPiano _vcPiano;
        private UIActionSheet optionsSheet;
        private bool _selectMode;
        private Action<Chord> _chordSelected;
        private Throttle<Chord> _refreshChordsThrottle;

        public Action<Chord> ChordSelected
        {
            set
            {
                _chordSelected = value;
            }
        }
        private static bool UserInterfaceIdiomIsPhone
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone;
            }
        }
        public ChordChooser ChordChooser
        {
            get
            {
                if ((_container?.InSplitViewController ?? false) && _chordChooser != null)
                {
                    return _chordChooser;
                }

                if (_container != null)
                {
                    return _container.ChordChooser;
                }

                return _chordChooser;
            }
        }
        public UITableView ChordsTable
        {
            get
            {
                if ((_container?.InSplitViewController ?? false) && _chordChooser != null)
                {
                    return _chordChooser.ChordsTable;
                }

                if (_container != null)
                {
                    return _container.ChordChooser.ChordsTable;
                }

                return _chordChooser.ChordsTable;
            }
        }
        private nfloat FullWidth
        {
            get;
        }
        public bool SelectMode
        {
            get
            {
                return _selectMode;
            }
        }
        public sealed override BaseSplitViewController SplitContainer
        {
            get
            {
                return _container;
            }
        }
        private void UndoButtonHandler(object sender, EventArgs e)
        {
        }
        private void AddCustomChordsDialogHandler(object sender, EventArgs e)
        {
        }
        private void ShowCustomChordsDialog()
        {
        }

        public sealed override void ViewDidLoad()
        {
            base.ViewDidLoad();

            if (IsIphone)
            {
                var barButtonItem = new UIBarButtonItem();
                barButtonItem.Image = ((UIImage.FromFile("ic_undo.png")).ImageWithRenderingMode(UIImageRenderingMode.AlwaysOriginal));
                barButtonItem.Clicked += UndoButtonHandler;
                NavigationItem.SetRightBarButtonItems(new UIBarButtonItem[]
                {
                    barButtonItem,
                    new UIBarButtonItem()
                    {
                        Image = UIImage.FromFile("ic_menu_3.png").ImageWithRenderingMode(UIImageRenderingMode.AlwaysOriginal)
                    }
                }, false);
            }
            else
            {
                NavigationItem.LeftBarButtonItems = new UIBarButtonItem[]
                {
                    new UIBarButtonItem()
                    {
                        Image = UIImage.FromFile("ic_undo.png").ImageWithRenderingMode(UIImageRenderingMode.AlwaysOriginal)
                    }
                };
            }

            _refreshChordsThrottle = new Throttle<Chord>(TimeSpan.FromMilliseconds(500));
            _refreshChordsThrottle.Execute += (chord) =>
            {
                RefreshChords(chord);
            };

            _container = SplitContainer as ChordsSplitView;

            _chordsFilter = new ChordsFilter();
            _vcPiano = new VCPiano(Workspace.Instance.AppSettings);
            _vcPiano.PianoKeyPressed += PianoKeyPressedHandler;

            _chordChooser = new ChordChooser(_chordsFilter, _vcPiano);
            _chordChooser.SelectionChanged += HandleNoteChanged;

            if (InSplitController)
            {
                _container.PianoViewController = this._vcPiano;
                _container.FilterControl = _chordsFilter;
                _container.ControlsRows = 4;
                _container.MiddlePanelNavController.BaseViewList.Add(_chordChooser);
            }
            else
            {
                var str = $"Assertion failed: View Controller {this} must be embedded in a SplitViewController.";
                throw new Exception(str);
            }

            _chordsFilter.ChordsFilterChanged += ChordsFilterChanged;
        }
        private void StrictSearchTouchDownHandler(object sender, EventArgs e)
        {
            optionsSheet.ShowFromRect(new CGRect((nfloat)(Workspace.Instance.Context.MetricUtils.ScreenWidth - 150), 5, 150, 30), View, true);
        }
        public sealed override void ViewDidLayoutSubviews()
        {
            base.ViewDidLayoutSubviews();
        }
        public void CreateNavBarRightButtons()
        {
        }

        private void PianoKeyPressedHandler(int noteId)
        {
        }

        private void HandleNoteChanged(object sender, NoteChangedEventArgs e)
        {
            Chord chordToSelect = e.Chord;
            if (!_selectMode || _chordSelected == null)
            {
                PianoCompanion.Helper.Test.MeasureTime(nameof(ChordNoteSelectedDictionary), delegate
                {
                    NotifyPropertyChanged(nameof(ChordNoteSelectedDictionary));
                });
                if (IsIphone && NavigationController != null && chordToSelect != null)
                {
                    NavigationController.TransitioningDelegate = null;
                }
            }
            else
            {
                _chordSelected(chordToSelect);
                NavigationController?.PopViewController(true);
            }
        }

        public sealed override void UnbindEvents()
        {
            if (_refreshChordsThrottle != null)
            {
                _refreshChordsThrottle.Execute = null;
            }
        }
        private void UpdateLayout()
        {
        }

        public sealed override void ViewWillLayoutSubviews()
        {
            base.ViewWillLayoutSubviews();
            UpdateLayout();
        }


        private void ChordsFilterChanged()
        {
            _chordChooser.ResetChords();
        }

        public void RefreshChords(Chord chordToSelect = null)
        {
        }

        public void Reload()
        {
        }

        protected sealed override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
