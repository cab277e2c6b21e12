/*
 * Table screen listing the user's own libraries: those that are custom and are neither favorites
 * nor records. ViewDidLoad and Refresh both build this filtered section from the static
 * Library.Libraries list and make it the root. When that list is null or empty, they leave the
 * screen as it was. The navigation bar gets an Add button that opens an editor, and Edit and Done
 * buttons that switch the library manager's mode. The nested editing source handles copy, edit and
 * delete actions. A delete removes the row and deletes the library with its chords, progressions
 * and scales. It then drops the library from the shared list and shows a notice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using MonoTouch.Dialog;
using Zendelix.Controls;
using PianoCompanion.Engine.Services;
using UIKit;
using PianoCompanion.Engine.Sequencer;
using ObjCRuntime;
using Zendelix.Helper;
using PianoCompanion.Helper;
using Library = PianoCompanion.Engine.Services.Library;

namespace PianoCompanion.Screens
{
    public sealed partial class UserLibrary : BaseDialogViewController
    {
        /// <summary>
        /// Write-only; forwards the flag to the browser element.
        /// </summary>
        public bool SelectMode { set => m_browserItem.SelectMode = value; }

        public UserLibrary(bool forSelect = false)
        {
            if (forSelect)
            {
                // The title doubles as the select-mode marker: ViewDidLoad turns select mode on
                // only when ViewTitle equals this title.
                ViewTitle = Zendelix.Lexis.Library.UserTitle;
            }
        }

        public void OnSelected(Library library) => Selected?.Invoke(library);

        public event LibrarySelectedHandler Selected;

        private Section m_librarySection;

        public void Refresh()
        {
            var libraries = Library.Libraries;

            // On a null or empty list the previous root and section stay on screen.
            if (libraries == null || libraries.Count == 0)
            {
                return;
            }


            // Both branches build the same filtered section; when an old section has rows it is
            // emptied first.
            if (m_librarySection == null || 0 >= m_librarySection.Count)
            {
                m_librarySection = new Section()
                {
                    libraries.Where(library => library.IsCustom && !library.IsFavorites && !library.IsRecords).Select(library => new UserLibraryItemElement(library)).ToArray()
                };
            }
            else
            {
                m_librarySection.Clear();
                m_librarySection = new Section()
                {
                    libraries.Where(library => library.IsCustom && !library.IsFavorites && !library.IsRecords).Select(library => new UserLibraryItemElement(library)).ToArray()
                };
            }

            // A new root replaces the old one so the table shows the rebuilt section.
            Root = new RootElement("")
                    {
                        m_librarySection
                    };
        }

        public sealed override void ViewDidLoad()
        {
            SelectMode = ViewTitle == Zendelix.Lexis.Library.UserTitle;

            // Editing must be enabled before ConfigEdit, since ConfigDone checks this flag to
            // decide whether Edit and Done buttons are created.
            m_allowsEditing = true;
            View.AccessibilityElementsHidden = false;
            // ConfigEdit must run before the Init call below, because it creates m_addButton and
            // the BarButtonManager that Init is called on.
            ConfigEdit(this);
            LibraryManager.Mode = BarButtonManager.BarMode.Done;
            BarButtonManager.Init("UserLibraries", LibraryManager.Mode, true, m_addButton, m_allowsEditing);

            Filter = true;

            TableView.BackgroundView = null;
            TableView.SetEditing(false, true);
            View.BackgroundColor = ZendelixTheme.BackgroundColor;
            TableView.SeparatorColor = ZendelixTheme.BackgroundPanelColor;

            var libraries = Library.Libraries;

            if (libraries == null || libraries.Count == 0)
            {
                return;
            }

            m_librarySection = new Section()
            {
                libraries.Where(library => library.IsCustom && !library.IsFavorites && !library.IsRecords).Select(library => new UserLibraryItemElement(library)).ToArray()
            };

            Root = new RootElement("")
            {
                m_librarySection
            };
        }

        private void ConfigEdit(DialogViewController viewController)
        {
            // Insets of 10 points at top and bottom shrink the button's image vertically.
            m_addButton = new UIBarButtonItem(UIBarButtonSystemItem.Add)
            {
                AccessibilityValue = "AddLibrary",
                ImageInsets = new UIEdgeInsets(10f, 0f, 10f, 0f)
            };

            m_addButton.Clicked += (sender, e) =>
            {
                AddNewRow();
            };

            ConfigDone(viewController);
        }

        private void AddNewRow()
        {
            var dialog = new EditUserLibraryDialog(Zendelix.Lexis.Library.UserTitle, AddCompleted);
            NavigationController.PushViewController(dialog, true);
        }

        private void ConfigDone(DialogViewController viewController)
        {
            if (!m_allowsEditing)
            {
                // Without editing, only a manager that keeps the back button is created, with no
                // Edit or Done buttons.
                BarButtonManager = new BarButtonManager(viewController.NavigationItem, viewController)
                {
                    LeftItemsSupplementBackButton = true
                };
                return;
            }

            BarButtonManager = new BarButtonManager(viewController.NavigationItem, viewController)
            {
                LeftItemsSupplementBackButton = true,
                EditButton = new UIBarButtonItem(Name.Edit, UIBarButtonItemStyle.Plain,
                (sender, args) =>
                {
                    LibraryManager.Mode = BarButtonManager.BarMode.Edit;
                    viewController.SetViewControllerEditMode();
                }),
                DoneButton = new UIBarButtonItem(Name.Done, UIBarButtonItemStyle.Plain,
                (sender, args) =>
                {
                    LibraryManager.Mode = BarButtonManager.BarMode.Done;
                    viewController.SetViewControllerEditMode();
                })
            };
        }

        public void ExportChords(Library library)
        {
            if(library == null)
            {
                return;
            }
            var dialog = new ExportChordsDialog(library, AddCompleted);
            // The count passed is the number of rows beyond Library.Visible when there are more
            // rows than visible libraries, otherwise all rows: 5 rows with 3 visible give 2, and 2
            // rows with 3 visible also give 2.
            dialog.ShowDialog(m_librarySection.Count > Library.Visible.Count ? m_librarySection.Count - Library.Visible.Count : m_librarySection.Count);
        }

        public sealed partial class EditingSource : DialogViewController.Source
        {
            public sealed override void PerformAction(UITableView tableView, Selector action, NSIndexPath indexPath, NSObject sender)
            {
                var element = Controller.Root[indexPath.Section][indexPath.Row];

                // Action names are Objective-C selectors, hence the trailing colons.
                switch (action.Name)
                {
                    case "copy:":
                        {
                            // Copy applies only on a UserLibrary screen whose row is a library
                            // cell; otherwise nothing happens.
                            var userLibrary = Controller as UserLibrary;
                            if (userLibrary == null)
                            {
                                break;
                            }
                            var cell = tableView.CellAt(indexPath) as UserLibraryItemElement.UITableViewCellEx;
                            if (cell == null)
                            {
                                break;
                            }
                            // The row is tapped first, then the cell's library is exported.
                            element.OnTap(Controller, tableView, indexPath);
                            userLibrary.ExportChords(cell.Library);
                            break;
                        }
                    case "edit:":
                        element.OnTap(Controller, tableView, indexPath);
                        break;
                    case "delete:":
                        // A delete action goes through the same path as a swipe delete.
                        CommitEditingStyle(tableView, UITableViewCellEditingStyle.Delete, indexPath);
                        break;
                }
            }

            public sealed override void RowSelected(UITableView tableView, NSIndexPath indexPath)
            {
                var element = Controller.Root[indexPath.Section][indexPath.Row];
                // The row is deselected right after handling so it does not stay highlighted.
                element.Selected(Controller, tableView, indexPath);
                tableView.DeselectRow(indexPath, true);
            }

            public sealed override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle style, NSIndexPath indexPath)
            {
                // Only deletions are handled, and only while the source still has a controller.
                if (style != UITableViewCellEditingStyle.Delete || Controller == null)
                {
                    return;
                }

                var element = Controller.Root[indexPath.Section][indexPath.Row];

                var libraryElement = element as UserLibraryItemElement;
                if (libraryElement == null)
                {
                    // A row that is not a library row just ends editing and keeps its place.
                    tableView.EndEditing(true);
                    return;
                }

                var library = libraryElement.Library;

                if (library == null)
                {
                    return;
                }

                var section = Controller.Root[indexPath.Section];
                if (section == null)
                {
                    return;
                }
                var userLibrary = Controller as UserLibrary;
                if (userLibrary == null)
                {
                    return;
                }

                // The row leaves the section before the reload so the reloaded section no longer
                // shows it; the library's data is deleted only after the table is updated.
                section.RemoveAt(indexPath.Row);
                userLibrary.LoadViewIfNeeded();
                tableView.ReloadSections(new NSIndexSet((nuint)indexPath.Section), UITableViewRowAnimation.Fade);
                tableView.EndEditing(true);

                // Removes the library itself, then its chords, chord progressions and scales, and
                // finally drops it from the shared list that Refresh and ViewDidLoad read.
                library.Delete();
                library.RemoveChords();
                library.RemoveChordProgressions();
                library.RemoveScales();
                Library.Libraries.Remove(library);

                // The notice combines the library's title with the localized deleted text.
                var alertLayout = new Zendelix.Controls.InfoAlert()
                {
                    Title = library.Title + " " + Zendelix.Lexis.Library.LibraryDeleted
                };

                alertLayout.Show(Controller.NavigationController);
            }
        }

        public sealed partial class UserLibraryItemElement : Element
        {
            public sealed partial class UITableViewCellEx : UITableViewCell
            {
                /// <summary>
                /// Stores the library that Export and the copy action later pass to ExportChords.
                /// </summary>
                public void Update(Library library, UITableView tableView)
                {
                    Library = library;
                }

                /// <summary>
                /// Exposed to Objective-C under the selector 'Export:' so a menu item can call it;
                /// it does nothing unless the cell's controller is a UserLibrary.
                /// </summary>
                [Export("Export:")]
                public void Export(UIMenuController menuController)
                {
                    if (Controller == null)
                    {
                        return;
                    }

                    var userLibrary = Controller as UserLibrary;
                    if (userLibrary == null)
                    {
                        return;
                    }
                    userLibrary.ExportChords(Library);
                }
            }

            /// <summary>
            /// Write-only; the value is kept in m_accessory.
            /// </summary>
            public UITableViewCellAccessory Accessory
            {
                set
                {

                    m_accessory = value;
                }
            }
        }
    }
}
