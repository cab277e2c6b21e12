/*
 * Holds the libraries screen's state and the dialogs around it. A row tap returns the library to
 * the caller in select mode, opens the rename dialog while the bar is in Edit mode, and otherwise
 * pushes the split view of the library's items. EditUserLibraryDialog creates or renames a library
 * and saves the list. ExportChordsDialog shares the chord names as text. UserLibraryChords lists
 * one library's items and keeps its details pane's array in step with the rows, so a tapped row
 * shows its own item.
 */
using System;
using System.Linq;
using Foundation;
using MonoTouch.Dialog;
using UIKit;
using Zendelix.Controls;
using PianoCompanion.Engine.Services;
using Library = PianoCompanion.Engine.Services.Library;

namespace PianoCompanion.Screens
{
    /// <summary>The rest of the libraries screen: its state, editing source, rows and dialogs.</summary>
    public sealed partial class UserLibrary
    {
        /// <summary>
        /// While SelectMode is set, tapping a row hands the library to OnSelected and goes back.
        /// </summary>
        sealed class BrowserItem { public bool SelectMode; }
        static class Name { public const string Edit = "Edit", Done = "Done"; }
        internal sealed class LibraryMode { public BarButtonManager.BarMode Mode; }

        readonly BrowserItem m_browserItem = new BrowserItem();
        internal readonly LibraryMode LibraryManager = new LibraryMode();
        internal UIBarButtonItem m_addButton;
        bool m_allowsEditing;

        string ViewTitle { get => Title; set => Title = value; }
        bool Filter { get; set; }
        /// <summary>
        /// Derived from the bar mode, so it can't disagree with the bar buttons.
        /// </summary>
        internal bool Editing => LibraryManager.Mode == BarButtonManager.BarMode.Edit;

        public override void LoadView()
        {
            base.LoadView();
            // The base builds the table first; its source is then replaced by EditingSource.
            TableView.Source = new EditingSource(this);
        }

        /// <summary>
        /// Completion for EditUserLibraryDialog. It rebuilds all rows and reloads the table,
        /// whichever library was saved.
        /// </summary>
        private void AddCompleted(Library library)
        {
            Refresh();
            ReloadData();
        }

        public sealed partial class EditingSource
        {
            public EditingSource(DialogViewController controller) : base(controller) { }
            DialogViewController Controller => Container;
        }

        public sealed partial class UserLibraryItemElement
        {
            UITableViewCellAccessory m_accessory;
            public Library Library { get; }

            public UserLibraryItemElement(Library library) : base(library.Title) { Library = library; }

            public override UITableViewCell GetCell(UITableView tv)
            {
                // A new cell is made on every call rather than dequeued.
                var cell = new UITableViewCellEx { Library = Library };
                // Title plus item count; for example, a library titled Jazz with 12 items shows
                // "Jazz (12)".
                cell.TextLabel.Text = Library.Title + " (" + Library.Items.Count + ")";
                return cell;
            }

            public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
            {
                var screen = (UserLibrary)dvc;
                // Select mode is checked before editing, so it wins when both apply.
                if (screen.m_browserItem.SelectMode)
                {
                    screen.OnSelected(Library);
                    screen.NavigationController.PopViewController(true);
                }
                else if (screen.Editing)
                    OnTap(dvc, tableView, path);
                else
                {
                    var split = new UserLibrariesChordsSplitView(Library);
                    screen.NavigationController.PushViewController(split, true);
                }
            }

            public override void OnTap(DialogViewController dvc, UITableView tableView, NSIndexPath path)
            {
                var screen = (UserLibrary)dvc;
                // AddCompleted is the completion, so the list shows the new name after the save.
                screen.NavigationController.PushViewController(new EditUserLibraryDialog(Zendelix.Lexis.Library.UserTitle, screen.AddCompleted, Library), true);
            }

            public sealed partial class UITableViewCellEx
            {
                public Library Library { get; set; }
                UIViewController Controller => null;
            }
        }
    }

    static class UserLibraryEditMode
    {
        /// <summary>Switches the libraries screen between tapping to open and tapping to rename.</summary>
        public static void SetViewControllerEditMode(this DialogViewController controller)
        {
            // Any other DialogViewController makes this cast throw InvalidCastException.
            var screen = (UserLibrary)controller;
            screen.TableView.SetEditing(screen.Editing, true);
            screen.BarButtonManager.Init("UserLibraries", screen.LibraryManager.Mode, true, screen.m_addButton, true);
        }
    }

    /// <summary>Names a new library, or renames one; an empty name is refused.</summary>
    public sealed class EditUserLibraryDialog : BaseDialogViewController
    {
        readonly EntryElement _name;

        public EditUserLibraryDialog(string title, Action<Library> completed, Library library = null)
            : base(new RootElement(title))
        {
            Title = title;
            // A new library starts with an empty entry; an existing one starts with its title.
            _name = new EntryElement("Name", "Library name", library?.Title);
            Root.Add(new Section { _name });
            NavigationItem.RightBarButtonItem = new UIBarButtonItem("Save", UIBarButtonItemStyle.Plain, (s, e) =>
            {
                // A null value counts as empty. Surrounding spaces are trimmed, so "  Blues " is
                // saved as "Blues".
                var name = _name.Value?.Trim();
                if (string.IsNullOrEmpty(name))
                {
                    new InfoAlert { Title = Zendelix.Lexis.Library.EmptyName }.Show(this);
                    return;
                }
                // With no library given, a new one is created and added to Library.Libraries;
                // otherwise only the existing one's Name changes.
                if (library == null)
                    Library.Libraries.Add(library = new Library(name));
                library.Name = name;
                // Saved once either way, before the screen is popped and completed receives the
                // library.
                Library.Save();
                NavigationController.PopViewController(true);
                completed(library);
            });
        }
    }

    /// <summary>Shares a library's chords as text.</summary>
    public sealed class ExportChordsDialog
    {
        readonly Library _library;
        readonly Action<Library> _completed;

        public ExportChordsDialog(Library library, Action<Library> completed) { _library = library; _completed = completed; }

        public void ShowDialog(int index)
        {
            // Items without a chord are skipped. For example, a library titled Set holding chords
            // named C and Am gives "Set: C; Am".
            var text = _library.Title + ": " + string.Join("; ", _library.Items.Where(i => i.Chord != null).Select(i => i.Chord.Name));
            var sheet = new UIActivityViewController(new NSObject[] { new NSString(text) }, null);
            UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController(sheet, true, null);
            // Runs right after the share sheet is presented, not when sharing ends.
            _completed(_library);
        }
    }

    /// <summary>The items of a library, left of its split view: select, move up/down, remove.</summary>
    public sealed class UserLibraryChords : BaseDialogViewController
    {
        readonly UserLibrariesChordsSplitView.UserLibrariesChordsDetails _details;

        public Library LibraryItem { get; }

        public UserLibraryChords(Library library, UserLibrariesChordsSplitView.UserLibrariesChordsDetails details) : base(new RootElement(library.Title))
        {
            LibraryItem = library;
            _details = details;
            Refresh();
        }

        /// <summary>Lists the items again, and gives the details the same list, so a row shows the item it names.</summary>
        void Refresh()
        {
            // The details get the items first, so the index each row captures below is the item's
            // position in that array.
            _details.SetData(LibraryItem.Items.Cast<object>().ToArray());
            Root.Clear();
            // Each row captures its own position i. Refresh rebuilds every row after a removal or
            // a move, so these positions stay aligned with the items.
            Root.Add(new Section { LibraryItem.Items.Select((item, i) => (Element)new StringElement(item.Name, () => _details.Show(i))) });
            ReloadData();
        }

        public override void LoadView()
        {
            base.LoadView();
            TableView.Source = new ItemsSource(this);
        }

        sealed class ItemsSource : Source
        {
            public ItemsSource(UserLibraryChords container) : base(container) { }
            UserLibraryChords Owner => (UserLibraryChords)Container;

            public override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle style, NSIndexPath indexPath)
            {
                // Rows are built one per item in order, so the row index is the item index.
                Owner.LibraryItem.RemoveAt((int)indexPath.Row);
                Owner.Refresh();
            }

            public override void MoveRow(UITableView tableView, NSIndexPath from, NSIndexPath to)
            {
                // Moves one step at a time. From 2 to 5 calls MoveDown at 2, 3 and 4; from 5 to 2
                // calls MoveUp at 5, 4 and 3. At most one of the two loops runs.
                for (var i = (int)from.Row; i < to.Row; i++)
                    Owner.LibraryItem.MoveDown(i);
                for (var i = (int)from.Row; i > to.Row; i--)
                    Owner.LibraryItem.MoveUp(i);
                Owner.Refresh();
            }
        }
    }

    public sealed partial class UserLibrariesChordsSplitView
    {
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // The details must exist before UserLibraryChords, whose constructor calls Refresh and
            // hands them the items.
            var details = new UserLibrariesChordsDetails(this);
            DetailsViewController = details;
            Chords = new UserLibraryChords(_library, details);
        }

        public sealed partial class UserLibrariesChordsDetails : IChordInfoContainer
        {
            /// <summary>
            /// The items set by SetData from UserLibraryChords.Refresh; Show indexes into this
            /// array.
            /// </summary>
            object[] _items;
            /// <summary>
            /// Factory for the right-hand controller, set through ShareItem and called by Show.
            /// </summary>
            Func<UIViewController> _share;

            Chord SelectedChord { get; set; }
            Scale SelectedScale { get; set; }

            public Chord Chord => SelectedChord;
            public Library Library => _parent._library;
            public LibraryItem LibraryItem { get; private set; }
            public void UpdateLibraries(Library library) { }
            public void UpdateChord(Chord chord) { SelectedChord = chord; }

            public UserLibrariesChordsDetails(UserLibrariesChordsSplitView parent) { _parent = parent; }

            public void SetData(object[] items) => _items = items;

            void ShareItem(Func<UIViewController> share) => _share = share;

            void UpdateLayout() { }

            /// <summary>Shows the chord or scale details of the item at the index, to the right.</summary>
            public void Show(int index)
            {
                LoadViewIfNeeded();
                // Entries come from the library's Items in Refresh, and each one is read back here
                // as a LibraryItem.
                var item = (LibraryItem)_items[index];
                _type = item.Type;
                LibraryItem = item;
                SelectedChord = item.Chord;
                SelectedScale = item.Scale;
                var info = _share();
                // The made controller becomes the right pane; a ChordInfo is also given the item's
                // chord.
                _parent.RightViewController = info;
                (info as ChordInfo)?.ShowChordInfo(item.Chord, false);
            }
        }
    }

    static class Converter
    {
        /// <summary>
        /// Copies the sequence into an object array; for example, three items give a three-element
        /// array.
        /// </summary>
        public static object ToJsonObject(System.Collections.IEnumerable items, Type type) => items.Cast<object>().ToArray();
    }
}
