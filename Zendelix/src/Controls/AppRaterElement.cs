/*
 * Rating-prompt row for a MonoTouch.Dialog table, built as an Element that also implements
 * IElementSizing and exposes write-only colors. Its nested UITableViewCellEx is the cell for that
 * row. Update receives the element as its view model. The cell also declares yes and no tap
 * handlers, plus mode and layout hooks keyed by the nested Mode enum.
 */
using System;

using Foundation;
using UIKit;

using MonoTouch.Dialog;

namespace Zendelix.Controls
{
    public sealed partial class AppRaterElement : Element, IElementSizing
    {
        public UIColor BackgroundColor
        {
            set
            {
            }
        }

        public UIColor TextColor
        {
            set
            {
            }
        }

        public enum Mode
        {
        }

        public static void RegisterClassForCellReuse(UITableView uiTableView)
        {
        }

        protected sealed override void Dispose(bool disposing)
        {
            // Forwards the disposing flag unchanged, so base cleanup still runs for both explicit
            // disposal and finalization.
            base.Dispose(disposing);
        }

        static AppRaterElement()
        {
        }

        public sealed partial class UITableViewCellEx : UITableViewCell
        {
            private void NoTouchUpInside(object sender, EventArgs e)
            {
            }

            private void YesTouchUpInside(object sender, EventArgs e)
            {

            }
            public void Update(AppRaterElement vm)
            {
            }

            private void UpdateAnimation(Mode newMode)
            {

            }

            private void UpdateMode()
            {
            }

            public sealed override void LayoutSubviews()
            {
            }

            protected sealed override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
            }
        }
    }
}
