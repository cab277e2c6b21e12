/*
 * Builds two chord-lookup screens. ChordsDialog is a search field above three chord groups;
 * selections and accessory taps from every group go to a shared pair of handlers. ChordInfo shows
 * one chord's name, notes, degrees, group, keyboard and staff. It can come from the top Chords
 * screen, a split view or a given Chords screen, and writes chord and library changes back to
 * whichever container it came from. Every ChordInfo constructor sets the static
 * ChordPlayer.IsChordLookup to true. DoneButtonHandler and ViewDidDisappearEx set it back to
 * false, and OnChordSaved sets it true again. The edit, rename and accidental dialogs all report
 * back through OnChordSaved, which redraws the screen.
 */
using System;
using CoreGraphics;
using Foundation;
using PianoCompanion.Engine.Services;
using Zendelix.Controls;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Helper;
using PianoCompanion.Controls;
using Zendelix.Sequencer;

namespace PianoCompanion.Screens
{
    public sealed partial class Chords : BaseUIViewController, IChordsList, IReloadableData
    {        
        public sealed partial class ChordsDialog : BaseDialogViewController
        {
            public ChordsDialog(Chords viewController)
            {
                // The search field uses the localized find-chord prompt and shows a Search return
                // key.
                m_entryElement = new EntryElement("", LocalizeText(NavBar.FindChord), "")
                {
                    ReturnKeyType = UIReturnKeyType.Search,
                    KeyboardType = UIKeyboardType.Default
                };

                m_entryElement.Changed += FindChord;
                // Pressing Return runs the same search as typing, passing a null sender, and
                // returns true so the key is accepted.
                m_entryElement.ShouldReturn += () => { FindChord(null, new EventArgs()); return true; };

                m_viewController = viewController;

                // Shares the parent Chords screen's bar-button manager, so both screens drive the
                // same navigation bar buttons.
                BarButtonManager = m_viewController.BarButtonManager;

                m_extendedChords = new Item(false, 0);
                m_publicLibrariesChords = new Item(true, 1);
                m_customChords = new Item(false, 3);

                // All three groups report to the same two handlers. Dispose removes exactly these
                // pairs before disposing each group.
                foreach (var group in new[] { m_extendedChords, m_publicLibrariesChords, m_customChords })
                {
                    group.Select += OnSelectedRow;
                    group.AccessoryButton += OnSelectedItemInfo;
                }

                // The track item is captured once, at construction, from the shared Track
                // instance.
                item = Track.Instance.TrackItem;
            }

            /// <summary>
            /// Write-only setter. The chained assignment gives all three groups the same root note.
            /// </summary>
            public int RootNote { set => m_extendedChords.RootNote = m_publicLibrariesChords.RootNote = m_customChords.RootNote = value; }

            public sealed override void TrackView()
            {
                Tracker.TrackScreenData(TrackScreens.ChordLookup);
            }

            public sealed override void ViewDidLoad()
            {
                base.ViewDidLoad();

                TableView.BackgroundView = null;
                View.BackgroundColor = ZendelixTheme.BackgroundColor;
                TableView.SeparatorColor = ZendelixTheme.BackgroundPanelColor;

                // Rows appear as the search field, then public libraries, extended, then custom.
                // This is not the order the groups were created in.
                Root = new RootElement("")
                {
                    new Section()
                    {
                        m_entryElement,
                        new ChordItemElement(m_publicLibrariesChords),
                        new ChordItemElement(m_extendedChords),
                        new ChordItemElement(m_customChords)
                    }
                };
            }

            protected sealed override void Dispose(bool disposing)
            {
                // Handlers are removed from all three groups before any group is disposed. Each
                // field is set to null afterwards, so a second call skips it.
                if (disposing)
                {
                    ChordItem = null;
                    if (m_entryElement != null)
                    {
                        m_entryElement.Dispose();
                        m_entryElement = null;
                    }

                    if (m_extendedChords != null)
                    {
                        m_extendedChords.Select -= OnSelectedRow;
                        m_extendedChords.AccessoryButton -= OnSelectedItemInfo;
                    }

                    if (m_publicLibrariesChords != null)
                    {
                        m_publicLibrariesChords.Select -= OnSelectedRow;
                        m_publicLibrariesChords.AccessoryButton -= OnSelectedItemInfo;
                    }

                    if (m_customChords != null)
                    {
                        m_customChords.Select -= OnSelectedRow;
                        m_customChords.AccessoryButton -= OnSelectedItemInfo;
                    }

                    if (m_extendedChords != null)
                    {
                        m_extendedChords.Dispose();
                        m_extendedChords = null;
                    }

                    if (m_publicLibrariesChords != null)
                    {
                        m_publicLibrariesChords.Dispose();
                        m_publicLibrariesChords = null;
                    }

                    if (m_customChords != null)
                    {
                        m_customChords.Dispose();
                        m_customChords = null;
                    }
                }
                base.Dispose(disposing);
            }

            public sealed partial class ChordItemElement : Element
            {
                public static void RegisterClassForCellReuse(UITableView tableView)
                {
                    // Registers TrakItemCell under its own type name, which the table then uses as
                    // the reuse identifier.
                    tableView.RegisterClassForCellReuse(typeof(TrakItemCell), new NSString(nameof(TrakItemCell)));
                }

                public void AccessoryTapped(NSIndexPath indexPath)
                {
                    // The row at the last index of Chords is handed on as null through m_item
                    // rather than as a chord. With five chords, row 4 passes null and row 2 passes
                    // Chords[2].
                    if (indexPath.Row == ChordItem.Chords.Length - 1)
                    {
                        m_item.OnAccessoryButton(null);
                        return;
                    }

                    var chord = ChordItem.Chords[indexPath.Row];

                    // The group's root note is stamped on the chord before it is handed on, so the
                    // receiver sees the chord at the looked-up root.
                    chord.LookupRootNote = ChordItem.RootNote;
                    ChordItem.OnAccessoryButton(chord);
                }

                public sealed override void Selected(DialogViewController dvc,
                        UITableView tableView,
                        NSIndexPath indexPath)
                {
                    if (dvc != null)
                        return; // the group's own row: its chords are the rows listed under it
                    if (indexPath.Row == ChordItem.Chords.Length - 1)
                    {
                        m_item.OnSelected(null);
                        return;
                    }
                    // Only rows that pass on a chord are marked deselectable. The last-index row
                    // returns before reaching this call.
                    tableView.MarkDeselectable();

                    var chord = ChordItem.Chords[indexPath.Row];
                    chord.LookupRootNote = ChordItem.RootNote;
                    ChordItem.OnSelected(chord);
                }

                protected sealed override void Dispose(bool disposing)
                {
                    // Releases the title label and gesture recognizer and clears every callback
                    // and flag, so the element no longer refers to them.
                    if (disposing)
                    {
                        if (m_chordTitleLabel != null)
                        {
                            m_chordTitleLabel.Dispose();
                            m_chordTitleLabel = null;
                        }
                        if (m_gestureRecognizer != null)
                        {
                            m_gestureRecognizer.Dispose();
                            m_gestureRecognizer = null;
                        }
                        OnAccessoryButtonClick = null;
                        OnSelectItem = null;
                        ClickCount = null;
                        IsExtended = null;
                        IsPublicLibraries = null;
                        IsCustom = null;
                        RootNote = null;
                    }
                    base.Dispose(disposing);
                }
            }
        }
    }

    [Register("ChordInfo")]
    public sealed partial class ChordInfo : BaseDialogViewController
    {
        /// <summary>
        /// Set only by the parameterless constructor. AddToLibraryHandler and export updates use it
        /// when it is present.
        /// </summary>
        private Chords ChordsContainer { set; get; }
        /// <summary>
        /// Set by the three split-view constructors. On a non-export update it receives both the
        /// library and the chord.
        /// </summary>
        private IChordInfoContainer SplitViewContainer { set; get; }
        /// <summary>
        /// Whichever container opened this screen. ViewDidLoad checks it for IStaffViewer to wire
        /// the staff button.
        /// </summary>
        private object TopContainer { set; get; }
        /// <summary>
        /// When present, it receives the bar-button manager, and it stops ViewDidDisappearEx from
        /// triggering done.
        /// </summary>
        private BaseUIViewController ReverseScales { set; get; }
        /// <summary>
        /// Called with the chord by DoneButtonHandler in select mode, unless the two-screen
        /// UserLibrary path applies.
        /// </summary>
        private Action<Chord> m_onSelected;

        /// <summary>
        /// Write-only; forwards straight to the browser item.
        /// </summary>
        public bool SelectMode { set => m_browserItem.SelectMode = value; }

        public sealed override void TrackView() => Tracker.TrackScreenData(TrackScreens.ChordInfo);

        public sealed override BarButtonManager BarButtonManager
        {
            // Stores the manager and passes it on to the chord list item and ReverseScales, each
            // only if it exists.
            set
            {
                m_barButtonManager = value;
                if (m_chordListItem != null)
                {
                    m_chordListItem.BarButtonManager = m_barButtonManager;
                }
                if (ReverseScales != null)
                {
                    ReverseScales.BarButtonManager = m_barButtonManager;
                }
            }
        }

        public ChordInfo()
        {
            // Every constructor sets this flag, and each also copies the play-when-selected
            // setting into PlayChordNotes.
            ChordPlayer.IsChordLookup = true;
            var controllers = Zendelix.Services.Workspace.Instance.InAppNavigationController.ViewControllers;

            // Takes the last controller on the app's navigation stack and casts it to Chords. If
            // the top controller is not Chords, the cast throws InvalidCastException.
            ChordsContainer = (Chords)controllers[controllers.Length - 1];
            TopContainer = ChordsContainer;
            ChordItem = ChordsContainer.ChordItem;
            ChordLibrary = ChordsContainer.Library;
            LibraryItem = ChordsContainer.LibraryItem;

            PlayChordNotes.IsSelectedPlay = Setting.ChordPlayWhenSelected;
        }

        public ChordInfo(UserLibrariesChordsSplitView.UserLibrariesChordsDetails viewController)
        {
            ChordPlayer.IsChordLookup = true;

            SplitViewContainer = viewController;
            TopContainer = SplitViewContainer;
            ChordItem = viewController.Chord;
            ChordLibrary = viewController.Library;
            LibraryItem = viewController.LibraryItem;
            PlayChordNotes.IsSelectedPlay = Setting.ChordPlayWhenSelected;
        }

        public ChordInfo(ScaleChordsSplitView viewController)
        {
            ChordPlayer.IsChordLookup = true;

            SplitViewContainer = viewController;
            TopContainer = SplitViewContainer;
            ChordItem = viewController.Chord;
            ChordLibrary = viewController.Library;
            LibraryItem = viewController.LibraryItem;
            PlayChordNotes.IsSelectedPlay = Setting.ChordPlayWhenSelected;
        }

        /// <summary>
        /// This constructor leaves ChordsContainer, SplitViewContainer and TopContainer null. An
        /// export then only updates the library item, and ViewDidLoad sets no staff action.
        /// </summary>
        public ChordInfo(Chords viewController)
        {
            ChordPlayer.IsChordLookup = true;

            ChordItem = viewController.ChordItem;
            ChordLibrary = viewController.Library;
            LibraryItem = viewController.LibraryItem;
            PlayChordNotes.IsSelectedPlay = Setting.ChordPlayWhenSelected;
        }

        public ChordInfo(ChordsSplitView viewController)
        {
            ChordPlayer.IsChordLookup = true;

            SplitViewContainer = viewController;
            TopContainer = SplitViewContainer;
            ChordItem = viewController.Chord;
            ChordLibrary = viewController.Library;
            LibraryItem = viewController.LibraryItem;
            PlayChordNotes.IsSelectedPlay = Setting.ChordPlayWhenSelected;
        }

        public LibraryItem LibraryItem { set; get; }
        public Library Library { set; get; }

        public void ShowChordInfo(Chord chord, bool isExport)
        {
            ChordPlayer.Chord = chord;
            // The current chord's Uuid is copied to the new chord before it replaces ChordItem, so
            // the chord keeps its identity.
            chord.Uuid = ChordItem.Uuid;
            ChordItem = chord;

            UpdateChords(isExport);

            lKeyboard.Text = Zendelix.Lexis.Library.Keyboard + ":";
            lStaff.Text = Zendelix.Lexis.Library.CutStaff;

            // Each label joins a localized caption with the chord's value.
            lName.Text = LocalizeText(NavBar.Name + ": ", ChordItem.ChordGroupIntervalsString);
            lNotes.Text = LocalizeText(NavBar.Notes + ": ", ChordItem.NotesString);
            lDegrees.Text = LocalizeText(NavBar.IntervalDegrees + ": ", ChordItem.DegreesAllString);
            lGroup.Text = LocalizeText(NavBar.Group + ": ", ChordItem.ChordGroupName);

            RefreshStaffView();
        }

        private void RefreshStaffView()
        {
            m_chordStaff.Config(ChordItem, 0, StaffViewer.Size.Middle);
        }

        private void UpdateChords(bool isExport = false)
        {
            // Nothing is written when the navigation controller has no view controllers.
            if (NavigationController.ViewControllers != null)
            {
                // An export writes the chord into Library and then refreshes the Chords container,
                // if there is one. A non-export update goes only to a split-view container; with
                // neither, nothing happens.
                if (isExport)
                {
                    Library.UpdateItem(LibraryItem, ChordItem);

                    if (ChordsContainer != null)
                    {
                        ChordsContainer.UpdateLibraries(Library);
                    }

                    return;
                }

                if (SplitViewContainer != null)
                {
                    SplitViewContainer.UpdateLibraries(Library);
                    SplitViewContainer.UpdateChord(ChordItem);
                    return;
                }                
            }
        }

        public sealed override void DidReceiveMemoryWarning()
        {
            base.DidReceiveMemoryWarning();
        }

        private void DoneButtonHandler(object sender, EventArgs e)
        {
            ChordPlayer.IsChordLookup = false;
            // With exactly two screens whose root is a UserLibrary, the library goes to it. If the
            // root is something else, m_onSelected is not called either. In both select paths the
            // chord's root note is reset to the track scale's root first. The screen is popped in
            // every case.
            if (m_browserItem.SelectMode && NavigationController.ViewControllers.Length == 2)
            {
                var controllers = NavigationController.ViewControllers;
                var userLibrary = controllers[0] as UserLibrary;
                if (userLibrary != null)
                {
                    SelectMode = false;
                    ChordItem.LookupRootNote = Track.Instance.Scale.RootNote;
                    userLibrary.OnSelected(Library);
                }
            }
            else if (m_browserItem.SelectMode)
            {
                SelectMode = false;
                ChordItem.LookupRootNote = Track.Instance.Scale.RootNote;
                m_onSelected?.Invoke(ChordItem);
            }
            NavigationController.PopViewController(true);
        }

        private void AddToLibraryHandler(object sender, EventArgs e)
        {
            // The library picker's Selected callback sets Library, exports the chord into it,
            // refreshes LibraryItem from ChordsContainer when there is one, and shows a Saved
            // alert.
            var userLibrary = new UserLibrary(true);

            userLibrary.Selected += library =>
            {
                Library = library;
                UpdateChords(true);
                LibraryItem = ChordsContainer?.LibraryItem ?? LibraryItem;

                var alertLayout = new Zendelix.Controls.InfoAlert()
                {
                    Title = Zendelix.Lexis.Library.Saved
                };

                alertLayout.Show(this);

            };

            // With two screens and this one on top, controllers[1] is this screen. The unanimated
            // pop and re-push leave the stack as it was, with the picker pushed above it.
            if (NavigationController.ViewControllers.Length == 2 && NavigationController.TopViewController == this)
            {
                SelectMode = false;
                ChordItem.LookupRootNote = Track.Instance.Scale.RootNote;

                var controllers = NavigationController.ViewControllers;
                NavigationController.PopViewController(false);
                NavigationController.PushViewController(controllers[1], false);
                NavigationController.PushViewController(userLibrary, false);
                return;
            }

            // With four screens, two unanimated pops leave two, and then the picker is pushed on
            // top of them.
            if (NavigationController.ViewControllers.Length == 4)
            {
                NavigationController.PopViewController(false);
                NavigationController.PopViewController(false);
                NavigationController.PushViewController(userLibrary, false);
                return;
            }

            NavigationController.PushViewController(userLibrary, true);
        }

        public void ConfigActions()
        {
            // Uses m_barButtonManager, which must already be set. ViewDidLoad calls this method.
            m_barButtonManager.SetRightEditActions(new RightEditAction(AddToLibraryHandler, Images.BrowserLibrariesImage));
            m_barButtonManager.SetLeftActions(new LeftEditAction(PreferAccidentalHandler, Images.LocaleImage));
        }

        private void PreferAccidentalHandler(object sender, EventArgs e)
        {
            PreferAccidentalDialog preferAccidentalDialog = new PreferAccidentalDialog();
            preferAccidentalDialog.ChordItem = ChordItem;
            // Accidental changes come back through OnChordSaved, just like edits.
            preferAccidentalDialog.OnChanged += OnChordSaved;
            NavigationController.PushViewController(preferAccidentalDialog, true);
            return;
        }

        private void EditChordTitleHandler(object sender, EventArgs e)
        {
            var editChordTitle = new EditChordTitle();
            editChordTitle.ChordItem = ChordItem;
            editChordTitle.Saved += OnChordSaved;

            NavigationController.PushViewController(editChordTitle, true);
        }

        private void EditChordHandler(object sender, EventArgs e)
        {
            ShowEditChordDialog();
        }

        private void ShowEditChordDialog()
        {
            // The editor is opened on the current Library. A save comes back through OnChordSaved
            // and a delete through OnChordRemoved.
            var editChord = new EditChord(Library);
            editChord.ChordItem = ChordItem;
            editChord.Saved += OnChordSaved;
            editChord.Deleted += OnChordRemoved;

            NavigationController.PushViewController(editChord, true);
        }

        private void OnChordSaved(Chord chord)
        {
            // This first update sends the previous ChordItem to the containers. ShowChordInfo then
            // repeats the update with the saved chord.
            UpdateChords();
            ChordItem = chord;
            ShowChordInfo(chord, false);

            // Turns the lookup flag back on after the editing dialog, then confirms the save with
            // an alert.
            ChordPlayer.IsChordLookup = true;
            var alertView = new Zendelix.Controls.InfoAlert();
            alertView.Title = Zendelix.Lexis.Library.ChordSaved;

            alertView.Show(this);
            RefreshStaffView();
        }

        private void OnChordRemoved()
        {
            // After the pop, a two-screen stack rooted in a UserLibrary is refreshed.
            NavigationController.PopViewController(true);
            if (NavigationController.ViewControllers.Length == 2)
            {
                var controllers = NavigationController.ViewControllers;

                var userLibrary = controllers[0] as UserLibrary;
                if (userLibrary != null)
                {
                    userLibrary.Refresh();
                }
            }
        }

        public sealed override void ViewDidLoad()
        {            
            TableView.BackgroundView = null;
            View.BackgroundColor = ZendelixTheme.BackgroundColor;
            TableView.SeparatorColor = ZendelixTheme.BackgroundPanelColor;

            var playChordCell = new PlayChordElement(true);

            // Sets up the bar buttons before the staff action is assigned, since both use
            // m_barButtonManager.
            ConfigActions();
            if (TopContainer is Zendelix.Controls.IStaffViewer)
            {
                var staffViewer = (Zendelix.Controls.IStaffViewer)TopContainer;
                m_barButtonManager.Staff = staffViewer.ShowStaff;
            }

            PlayChordNotes.IsLookupChord = true;
            LibraryItem.MultiLineValue = true;

            lName.AccessibilityValue = "true";

            m_chordKeyboard.MarkMode = TrakItemCell.ChordLookupCellMarkMode.Focus;
            m_chordKeyboard.LookupShowKeyboardAndStaff = true;

            m_chordStaff.MarkMode = TrakItemCell.ChordLookupCellMarkMode.Focus;
            m_chordStaff.ShowKeyboardAndStaff = true;

            // The name tag is set from IsCustom and the notes tag from IsExtended. The keyboard
            // and staff labels copy the name's tag.
            lName.Tag = ChordItem.IsCustom ? Zendelix.MidiUtility.ConstantsMidi.MARK_LAST_CHECKED : Zendelix.MidiUtility.ConstantsMidi.MARK_UNSET_CHECK_TAG;
            lNotes.Tag = ChordItem.IsExtended ? Zendelix.MidiUtility.ConstantsMidi.MARK_LAST_CHECKED : Zendelix.MidiUtility.ConstantsMidi.MARK_UNSET_CHECK_TAG;

            lKeyboard.Tag = lStaff.Tag = lName.Tag;

            // The multiline rows copy the label text as it stands when the view loads. The last
            // section hosts the keyboard and staff outlet views.
            Root = new RootElement("")
            {
                new Section("")
                {
                    new ChordIntervalsElement(),
                    new MultilineElement(lName.Text),                   
                    new MultilineElement(lNotes.Text),
                    new MultilineElement(lDegrees.Text),
                    new MultilineElement(lGroup.Text),
                    playChordCell
                },
                new Section("")
                {
                    new MultilineElement(lKeyboard.Text),
                    new MultilineElement(lStaff.Text)
                },
                new Section("")
                {
                    new KeyboardElement { View = vKeyboard },
                    new StaffElement { View = vStaff }
                }
            };
        }

        public sealed override void ViewDidDisappearEx(bool animated, bool fromWillDissapear)
        {
            // Acts only when the navigation stack is down to one controller and no ReverseScales
            // exists. It then clears the lookup flag and fires the manager's done trigger.
            if (NavigationController.ViewControllers.Length == 1 && ReverseScales == null)
            {
                ChordPlayer.IsChordLookup = false;
                m_barButtonManager.OnDoneTrigger();
            }
        }

        private void PlayChord() => ChordItem.PlayChordOnce();

        protected sealed override void Dispose(bool disposing)
        {
            // Releases the outlets and detaches the staff action. It then disposes the containers,
            // browser item and ReverseScales this screen refers to, and clears the callback.
            if (disposing)
            {
                ChordItem = null;
                ReleaseDesignerOutlets();
                if (m_barButtonManager != null)
                {
                    m_barButtonManager.Staff = null;
                    m_barButtonManager = null;
                }
                if (ChordsContainer != null)
                {
                    ChordsContainer.Dispose();
                    ChordsContainer = null;
                }
                if (SplitViewContainer != null)
                {
                    SplitViewContainer.Dispose();
                    SplitViewContainer = null;
                }
                TopContainer = null;
                Library = null;
                LibraryItem = null;
                if (m_browserItem != null)
                {
                    m_browserItem.Dispose();
                    m_browserItem = null;
                }
                if (ReverseScales != null)
                {
                    ReverseScales.Dispose();
                    ReverseScales = null;
                }
                m_onSelected = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer outlets below are the labels and views filled in by ShowChordInfo and
        /// ViewDidLoad. ReleaseDesignerOutlets disposes each one.
        /// </summary>
        [Outlet]
        private UILabel lStaff { get; set; }

        [Outlet]
        private UILabel lKeyboard { get; set; }

        [Outlet]
        private UILabel lName { get; set; }

        [Outlet]
        private UILabel lNotes { get; set; }

        [Outlet]
        private UILabel lDegrees { get; set; }

        [Outlet]
        private UILabel lGroup { get; set; }

        [Outlet]
        private UIView vStaff { get; set; }

        [Outlet]
        private UIView vKeyboard { get; set; }

        /// <summary>
        /// Disposes each outlet that is set and then sets it to null, so a repeated call skips it.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (lStaff != null)
            {
                lStaff.Dispose();
                lStaff = null;
            }

            if (lKeyboard != null)
            {
                lKeyboard.Dispose();
                lKeyboard = null;
            }

            if (lName != null)
            {
                lName.Dispose();
                lName = null;
            }

            if (lNotes != null)
            {
                lNotes.Dispose();
                lNotes = null;
            }

            if (lDegrees != null)
            {
                lDegrees.Dispose();
                lDegrees = null;
            }

            if (lGroup != null)
            {
                lGroup.Dispose();
                lGroup = null;
            }

            if (vStaff != null)
            {
                vStaff.Dispose();
                vStaff = null;
            }

            if (vKeyboard != null)
            {
                vKeyboard.Dispose();
                vKeyboard = null;
            }
        }
    }
}
