/*
 * Button row for a MonoTouch.Dialog table: an Element with IElementSizing that exposes write-only
 * color, title and button-width settings. Its nested UITableViewCellEx receives the element
 * through Update, declares a tap handler for its button and overrides layout.
 */
using System;

using Foundation;
using UIKit;

using MonoTouch.Dialog;
namespace Zendelix.Controls
{
    public sealed partial class ButtonElement : Element, IElementSizing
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

        public string Title
        {
            set
            {
            }
        }

        public nfloat ButtonWidth
        {
            set
            {
            }
        }

        protected sealed override void Dispose(bool disposing)
        {
            // Passes the disposing flag straight to the base, so base cleanup still runs.
            base.Dispose(disposing);
        }

        static ButtonElement()
        {
        }

        public sealed class UITableViewCellEx : UITableViewCell
        {
            public void Update(ButtonElement vm)
            {
            }

            private void Button_TouchUpInside(object sender, EventArgs e)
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
