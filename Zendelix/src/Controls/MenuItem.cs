/*
 * Holds one action's display data (icon, title or system glyph), its group, sort order, enabled
 * flag and type, together with the handler to run when it is tapped. The handler is reached only
 * through ActionsTapped, which does nothing once Dispose has cleared it.
 */
using System;
using UIKit;

namespace Zendelix.Controls
{
    /// <summary>
    /// Action displayed in the navigation bar or in the overflow sheet
    /// </summary>
    public sealed class MenuItem
    {
        private int _group;
        private string _name;
        private int _order;
        private UIImage _icon;
        private UIBarButtonSystemItem _barButtonSystemItem;
        private object _tag;
        private bool _enabled;
        private MenuItemType _type;

        public int Group
        {
            get { return _group; }
            set { _group = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        public EventHandler Action { get; set; }

        public UIImage Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public UIBarButtonSystemItem BarButtonSystemItem
        {
            get { return _barButtonSystemItem; }
            set { _barButtonSystemItem = value; }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        public MenuItemType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Items built from a system glyph or an icon start enabled and keep the default Type,
        /// because only the title constructor sets one.
        /// </summary>
        public MenuItem(UIBarButtonSystemItem barButtonSystemItem, int order, EventHandler action)
        {
            _barButtonSystemItem = barButtonSystemItem;
            _order = order;
            _enabled = true;
            Action = action;
        }

        public MenuItem(UIImage icon, int order, EventHandler action)
        {
            _icon = icon;
            _order = order;
            _enabled = true;
            Action = action;
        }

        /// <summary>
        /// Title items start enabled and default to MenuItemType.More unless a type is passed.
        /// </summary>
        public MenuItem(string name, int order, EventHandler action, MenuItemType type = MenuItemType.More)
        {
            _name = name;
            _order = order;
            _type = type;
            _enabled = true;
            Action = action;
        }

        /// <summary>
        /// Forwards the tap with the caller's sender and args; after Dispose, Action is null, so a
        /// tap becomes a no-op.
        /// </summary>
        internal void ActionsTapped(object sender, EventArgs e)
        {
            if (Action != null)
                Action(sender, e);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only Action, the icon and the tag are released; the name, group, order, type and enabled
        /// flag stay readable after disposal.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            Action = null;
            _icon = null;
            _tag = null;
        }
    }
}
