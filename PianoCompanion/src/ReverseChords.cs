/*
 * Finds chords from the keys held down: touches on the on-screen piano toggle a key, and a MIDI
 * keyboard's note-on and note-off add and remove one, all in one sorted set of key numbers. Each
 * change starts a throttle made with a 500 ms span whose Execute handler calls RefreshChords,
 * which lights those keys on the piano and asks ChordService for the chords they form, under the
 * strict-search setting and the filter's mode. Choosing a listed chord either shows its info in
 * the right pane or, in select mode, hands it to the caller's callback and pops the screen.
 * ViewDidLoad must run inside a split controller, and UnbindEvents detaches the throttle and MIDI
 * handlers.
 */
using CoreGraphics;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using PianoCompanion.Screens;
using UIKit;
using Zendelix.Controls;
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
        /// <summary>
        /// Key numbers currently down, kept ascending and without duplicates, so the list handed to
        /// the piano and to the chord search is ordered; undo and key toggles change it.
        /// </summary>
        private readonly SortedSet<int> _keysDown = new SortedSet<int>();

        /// <summary>
        /// Write-only: any non-null callback switches the screen into select mode, and null
        /// switches it back, so the two fields always change together.
        /// </summary>
        public Action<Chord> ChordSelected
        {
            set
            {
                _chordSelected = value;
                _selectMode = value != null;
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
        /// <summary>
        /// Prefers this screen's own chooser when the container sits in a split view controller;
        /// otherwise the container's chooser, and the own one only when there is no container yet.
        /// </summary>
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
        /// <summary>
        /// Drops every held key and refreshes at once, without waiting for the throttle.
        /// </summary>
        private void UndoButtonHandler(object sender, EventArgs e)
        {
            _keysDown.Clear();
            RefreshChords();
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

            // On a phone the undo button sits on the right next to a menu button; otherwise it is
            // the only left button.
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
                NavigationItem.LeftBarButtonItems[0].Clicked += UndoButtonHandler;
            }

            // Key changes only call Start on this throttle, and the lookup itself runs from its
            // Execute handler; the chord passed to Execute is given to RefreshChords as the chord
            // to select.
            _refreshChordsThrottle = new Throttle<Chord>(TimeSpan.FromMilliseconds(500));
            _refreshChordsThrottle.Execute += (chord) =>
            {
                RefreshChords(chord);
            };

            _container = new ChordsSplitView(IsIphone);

            _chordsFilter = new ChordsFilter();
            _vcPiano = new VCPiano();
            _vcPiano.PianoKeyPressed += PianoKeyPressedHandler;

            _chordChooser = new ChordChooser(_chordsFilter, _vcPiano);
            _chordChooser.SelectionChanged += HandleNoteChanged;

            if (InSplitController)
            {
                _container.PianoViewController = this._vcPiano;
                _container.FilterControl = _chordsFilter;
                _container.ControlsRows = 4;
                _container.MiddlePanelNavController.BaseViewList.Add(_chordChooser);
                _container.Chord = new Chord();
                _container.LibraryItem = new LibraryItem(null, null);
                _container.DetailsViewController = new ChordInfo(_container);
                AddChildViewController(_container);
                _container.View.Frame = View.Bounds;
                View.AddSubview(_container.View);
                _container.RightViewController.View.Hidden = true;
                _btnStrictSearch = new UIButton(new CGRect(0, 680, 320, 20));
                _btnStrictSearch.SetTitle("Search options".LocalizedString(), UIControlState.Normal);
                _btnStrictSearch.TouchDown += StrictSearchTouchDownHandler;
                _chordChooser.View.AddSubview(_btnStrictSearch);
                optionsSheet = new UIActionSheet(null, null, "Cancel".LocalizedString(), null, "Strict search".LocalizedString(), "Partial search".LocalizedString());
                // Index 0 turns strict search on, 1 turns it off; any higher index, as for the
                // cancel button, returns without change. The setting is global and the list is
                // refreshed at once.
                optionsSheet.Clicked += (s, e) =>
                {
                    if (e.ButtonIndex > 1) return;
                    MainServices.mainServices.Settings.IsStrictSearch = e.ButtonIndex == 0;
                    RefreshChords();
                };
                // Paired with the removal in UnbindEvents; without it the handler would keep being
                // called from the shared service.
                Container.Instance.Get<MidiKeyboardService>().NoteChanged += MidiNoteChanged;
            }
            else
            {
                throw new Exception($"Assertion failed: View Controller {this} must be embedded in a SplitViewController.");
            }

            _chordsFilter.ChordsFilterChanged += ChordsFilterChanged;
        }
        private void StrictSearchTouchDownHandler(object sender, EventArgs e)
        {
            // Anchors the sheet to a 150×30 rect at the top right: with a screen width of 768 the
            // rect starts at x = 618.
            optionsSheet.ShowFromRect(new CGRect(Workspace.Instance.Context.MetricUtils.ScreenWidth - 150, 5, 150, 30), View, true);
        }
        public sealed override void ViewDidLayoutSubviews()
        {
            base.ViewDidLayoutSubviews();
        }
        public void CreateNavBarRightButtons()
        {
        }

        /// <summary>A key touched is pressed, or released when it was down.</summary>
        private void PianoKeyPressedHandler(int noteId)
        {
            // Remove returns false when the key was not down, and only then is it added: touching
            // key 12 once adds it, touching it again removes it.
            if (!_keysDown.Remove(noteId))
                _keysDown.Add(noteId);
            _refreshChordsThrottle.Start();
        }

        /// <summary>A MIDI keyboard's key, while the screen shows: MIDI note 48 is the keyboard's first key. It sounds and lights as a key touched, on the main thread (CoreMIDI raises the event on its own).</summary>
        private void MidiNoteChanged(object sender, NoteChangedEventArgs e)
        {
            BeginInvokeOnMainThread(() =>
            {
                // A note arriving while the view is off-window is dropped, so a hidden screen
                // neither lights keys nor changes the set.
                if (View.Window == null) return;
                // MIDI note 60 becomes key 12, MIDI 48 key 0; the same index goes to the piano and
                // to the set. Adding an already held key leaves the sorted set unchanged.
                _vcPiano.HandleMidiKey(e.MidiCode - 48, e.IsOn);
                if (e.IsOn)
                    _keysDown.Add(e.MidiCode - 48);
                else
                    _keysDown.Remove(e.MidiCode - 48);
                _refreshChordsThrottle.Start();
            });
        }

        private void HandleNoteChanged(object sender, NoteChangedEventArgs e)
        {
            Chord chordToSelect = e.Chord;
            if (!_selectMode || _chordSelected == null)
            {
                // The right pane is shown only for a chord the user has or can buy, and only then
                // is its info filled in; ShowChordInfo gets false as its second argument.
                _container.RightViewController.View.Hidden = !ChordService.HasOrCanBuy(chordToSelect);
                if (!_container.RightViewController.View.Hidden)
                    (_container.RightViewController as ChordInfo)?.ShowChordInfo(chordToSelect, false);
                if (IsIphone && NavigationController != null && chordToSelect != null)
                {
                    NavigationController.TransitioningDelegate = null;
                }
            }
            else
            {
                // In select mode the chord goes to the caller instead, and the screen pops itself
                // with animation when it has a navigation controller.
                _chordSelected(chordToSelect);
                NavigationController?.PopViewController(true);
            }
        }

        public sealed override void UnbindEvents()
        {
            // Guarded because UnbindEvents may run before ViewDidLoad has made the throttle;
            // setting Execute to null drops the refresh handler, so the throttle no longer calls
            // RefreshChords.
            if (_refreshChordsThrottle != null)
            {
                _refreshChordsThrottle.Execute = null;
            }
            Container.Instance.Get<MidiKeyboardService>().NoteChanged -= MidiNoteChanged;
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
            // The chooser's chords are reset before the new search so nothing from the old filter
            // stays listed; the refresh runs at once, not through the throttle.
            _chordChooser.ResetChords();
            RefreshChords();
        }

        /// <summary>Shows the keys down on the keyboard and lists the chords they form, as the strict-search option says.</summary>
        public void RefreshChords(Chord chordToSelect = null)
        {
            // The piano gets the held keys in ascending order, e.g. keys 7, 4 and 0 pressed in
            // that order become [0, 4, 7].
            _vcPiano.SelectedNotes = _keysDown.ToList();
            // The result replaces the chooser's whole list; with no keys down the search gets an
            // empty set.
            _chordChooser.Chords = ChordService.FindChordsByNotes(_keysDown, MainServices.mainServices.Settings.IsStrictSearch, _chordsFilter.FilterMode);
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
