using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;

namespace Zendelix.Controls
{
    ///<summary>
    /// Provides automatic overflow button when the number of actions is more than space available in the navigation bar
    /// </summary>
    public sealed partial class BarButtonManager
    {
        private List<MenuItem> _items;
        private UINavigationItem _navigationItem;
        private MenuItem _more;
        private string _cancelName;
        private UIView _parentView;
        private UIActionSheet optionsSheet;

        public UIView ParentView
        {
            set  { _parentView = value; }
        }


        public BarButtonManager(UINavigationItem Item, UIView PView, string CancelName)
        {
            _items = new List<MenuItem>();
            _navigationItem = Item;
            _cancelName = CancelName;
            _parentView = PView;
        }

        public void Add(int GroupId, MenuItem Item)
        {
            Item.Group = GroupId;
            _items.Add(Item);

            //when to add more button?
            if (_more == null)
            {
                _more = new MenuItem(Extentions.IOSResolveImage("more.png"), 0, MoreButtonTapped);
                _more.Type = MenuItemType.MoreFirst;
                _more.Enabled = _items.Count > 0;
            }
        }

        /// <summary>
        /// Iterates only non-important items that didn't fit in the navigation bar
        /// </summary>
        /// <value>The more items.</value>
        private IEnumerable<MenuItem> MoreItems
        {
            get 
            {
                //group 0 is important - always displayed
                var items = _items.Where(x=>x.Group > 0).ToList();
                items.Sort((x,y)=>x.Order - y.Order);

                foreach (var item in items) 
                {
                    yield return item;
                }
            }
        }

        private void MoreButtonTapped(object sender, EventArgs e)
        {
            //dispose previous action sheet
            if (optionsSheet != null)
                optionsSheet.Dispose();

            optionsSheet = new UIActionSheet ("");

            foreach (var item in MoreItems)
            {
                if (item.Name != null && item.Name.IndexOf("cancel") < 0)
                {
                    optionsSheet.AddButton(item.Name);
                }
            }
            var cancelIndex = optionsSheet.AddButton (_cancelName);
            optionsSheet.CancelButtonIndex = cancelIndex;
            optionsSheet.Clicked += OnActionSheet;
            
            optionsSheet.ShowInView (_parentView);
        }

        /// <summary>
        /// Disposes the expired menu actions, clear menu, refreshes `MoreButton` status
        /// </summary>
        private void DisposeActions()
        {
            //cleanup
            _items.RemoveAll(x=>x.Group == 0);
            //dispose actions to avoid memleaks as JIT doesn't guarantee to release resources immediately
            _items.ForEach(x=>x.Dispose());

            RightBarButtonItems();

            //disable more button if there are no items
            if (_more != null && _items.Count < 1)
                _more.Enabled = false;
        }

        public void RemoveAll()
        {
            DisposeNative();

            _items.ForEach(x=>x.Dispose());
            _items.Clear();

            RightBarButtonItems();
        }

        public void Clear()
        {
            RemoveAll();
        }

        public void RemoveByGroupId(int groupId)
        {
            DisposeNative();

            _items.RemoveAll(x=>x.Group == groupId);
            RightBarButtonItems();
        }

        private void OnActionSheet(object sender, UIButtonEventArgs args)
        {
            if (args.ButtonIndex == -1) 
                return;
            
            var button = (int)args.ButtonIndex;
            //leaving space for cancel button, but only if we ever displayed Cancel button...
            if (optionsSheet.CancelButtonIndex <= button) 
                button++;

            if (button >= MoreItems.Count(x => x.Name != null && x.Name.IndexOf("cancel") < 0))
                return;

            var item = MoreItems.Where(x => x.Name != null && x.Name.IndexOf("cancel") < 0).ElementAt(button);

            //disable item in navigation bar
            _items.Where(x=>x.Group == item.Group).ToList().ForEach(x=>x.Enabled = false );
            RightBarButtonItems();

            item.ActionsTapped(item, args);
        }

        /// <summary>
        /// Refresh items displayed in NavigationBar
        /// </summary>
        public void RightBarButtonItems()
        {
            var items = _items.Where(x=>x.Group > 0).ToList();
            items.Sort((iB, iA) =>iA.Order - iB.Order);

            //navigationBar allows 3 more items max
            var show = _items.Where(x=>x.Group == 0).ToList();
            
            var replacementStart = show.Count > 0 ? show.Min(x=>x.Group) : 0;
            var dispensable = items.Count (x=>x.Type == MenuItemType.Dispensable);
	
            //this is a rule when we want to combine two friquently used buttons to the empty space which was left
            if (replacementStart == 0 && show.Count < 3 && dispensable < 3)
            {
                var dispensableItems = items.Where(x=>x.Type == MenuItemType.Dispensable).ToList();
                foreach (var item in dispensableItems)
                {
                    if (show.Count > 2)
                        break;
                    show.Insert(item.Group > items.Count - replacementStart && show.Count > 0 ? 1 : 0, item);
                }
            }
            
            //MoreButton may be hidden
            if (_more != null && _items.Count(x=>x.Group > replacementStart) > 0)
            {
                show.Add(_more);
            }

            var natives = show.Select(x =>
            {
                UIBarButtonItem native;
                if (x.Icon != null)
                    native = new UIBarButtonItem(x.Icon, UIBarButtonItemStyle.Plain, x.ActionsTapped);
                else if (!string.IsNullOrEmpty(x.Name))
                    native = new UIBarButtonItem(x.Name, UIBarButtonItemStyle.Plain, x.ActionsTapped);
                else
                    native = new UIBarButtonItem(x.BarButtonSystemItem, x.ActionsTapped);
                native.Enabled = x.Enabled;
                return native;
            }).ToArray();
	
            _navigationItem.SetRightBarButtonItems(natives, false);
        }

        private void DisposeNative()
        {
            var natives = _navigationItem.RightBarButtonItems;
            if (natives == null)
                return;

            _navigationItem.SetRightBarButtonItems(new UIBarButtonItem[0], false);
            foreach (var native in natives)
            {
                native.Dispose();
            }
        }
        
        public void Dispose()
        {
            DisposeActions();

            if (_more != null) 
            {
                _more.Dispose();
                _more = null;
            }

            if (optionsSheet != null) 
            {
                optionsSheet.Dispose();
                optionsSheet = null;
            }

            _items.Clear();
            _navigationItem = null;
            _cancelName = null;
            _parentView = null;
        }
    }
}
