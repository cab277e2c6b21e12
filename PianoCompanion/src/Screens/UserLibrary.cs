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
        public bool SelectMode { set => m_browserItem.SelectMode = value; }

        public UserLibrary(bool forSelect = false)
        {
            if (forSelect)
            {
                ViewTitle = Zendelix.Lexis.Library.UserTitle;
            }
        }

        public void OnSelected(Library l) => Selected?.Invoke(l);

        public event LibrarySelectedHandler Selected;

        private Section s_libraryItem;

        public void Refresh()
        {
            var libraries = Library.Libraries;

            if (libraries == null || libraries.Count == 0)
            {
                return;
            }


            if (s_libraryItem == null || 0 >= s_libraryItem.Count)
            {
                s_libraryItem = new Section()
                {
                    libraries.Where(f => f.IsCustom && !f.IsFavorites && !f.IsRecords).Select(c => new UserLibraryItemElement(c)).ToArray()
                };
            }
            else
            {
                s_libraryItem.Clear();
                s_libraryItem = new Section()
                {
                    libraries.Where(f => f.IsCustom && !f.IsFavorites && !f.IsRecords).Select(c => new UserLibraryItemElement(c)).ToArray()
                };
            }

            Root = new RootElement("")
                    {
                        s_libraryItem
                    };
        }

        public sealed override void ViewDidLoad()
        {
            SelectMode = ViewTitle == Zendelix.Lexis.Library.UserTitle;

            m_allowsEditing = true;
            View.AccessibilityElementsHidden = false;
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

            s_libraryItem = new Section()
            {
                libraries.Where(f => f.IsCustom && !f.IsFavorites && !f.IsRecords).Select(c => new UserLibraryItemElement(c)).ToArray()
            };

            Root = new RootElement("")
            {
                s_libraryItem
            };
        }

        private void ConfigEdit(DialogViewController viewController)
        {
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
            var alert = new EditUserLibraryDialog(Zendelix.Lexis.Library.UserTitle, AddCompleted);
            NavigationController.PushViewController(alert, true);
        }

        private void ConfigDone(DialogViewController viewController)
        {
            if (!m_allowsEditing)
            {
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
            var alert = new ExportChordsDialog(library, AddCompleted);
            alert.ShowDialog(s_libraryItem.Count > Library.Visible.Count ? s_libraryItem.Count - Library.Visible.Count : s_libraryItem.Count);
        }

        public sealed partial class EditingSource : DialogViewController.Source
        {
            public sealed override void PerformAction(UITableView tableView, Selector action, NSIndexPath indexPath, NSObject sender)
            {
                var s = Controller.Root[indexPath.Section][indexPath.Row];

                switch (action.Name)
                {
                    case "copy:":
                        {
                            var z = Controller as UserLibrary;
                            if (z == null)
                            {
                                break;
                            }
                            var cell = tableView.CellAt(indexPath) as UserLibraryItemElement.UITableViewCellEx;
                            if (cell == null)
                            {
                                break;
                            }
                            s.OnTap(Controller, tableView, indexPath);
                            z.ExportChords(cell.Library);
                            break;
                        }
                    case "edit:":
                        s.OnTap(Controller, tableView, indexPath);
                        break;
                    case "delete:":
                        CommitEditingStyle(tableView, UITableViewCellEditingStyle.Delete, indexPath);
                        break;
                }
            }

            public sealed override void RowSelected(UITableView tableView, NSIndexPath indexPath)
            {
                var s = Controller.Root[indexPath.Section][indexPath.Row];
                s.Selected(Controller, tableView, indexPath);
                tableView.DeselectRow(indexPath, true);
            }

            public sealed override void CommitEditingStyle(UITableView tableView, UITableViewCellEditingStyle style, NSIndexPath indexPath)
            {
                if (style != UITableViewCellEditingStyle.Delete || Controller == null)
                {
                    return;
                }

                var s = Controller.Root[indexPath.Section][indexPath.Row];

                var t = s as UserLibraryItemElement;
                if (t == null)
                {
                    tableView.EndEditing(true);
                    return;
                }

                var library = t.Library;

                if (library == null)
                {
                    return;
                }

                var f = Controller.Root[indexPath.Section] as Section;
                if (f == null)
                {
                    return;
                }
                var z = Controller as UserLibrary;
                if (z == null)
                {
                    return;
                }

                f.RemoveAt(indexPath.Row);
                z.LoadViewIfNeeded();
                tableView.ReloadSections(new NSIndexSet((nuint)indexPath.Section), UITableViewRowAnimation.Fade);
                tableView.EndEditing(true);

                library.Delete();
                library.RemoveChords();
                library.RemoveChordProgressions();
                library.RemoveScales();
                Library.Libraries.Remove(library);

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
                public void Update(Library c, UITableView tableView)
                {
                    Library = c;
                }

                [Export("Export:")]
                public void Export(UIMenuController c)
                {
                    if (Controller == null)
                    {
                        return;
                    }

                    var z = Controller as UserLibrary;
                    if (z == null)
                    {
                        return;
                    }
                    z.ExportChords(Library);
                }
            }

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
