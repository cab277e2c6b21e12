/*
 * A product row that lays out its own title and detail labels. The nested cell passes its content
 * view to the element, which sizes the detail label to the caption, puts it against the right edge
 * and places the title to its left.
 */
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using PianoCompanion.Dto;
using PianoCompanion.Engine;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed partial class ProductElement : StringElementEx, IElementSizing {
        UILabel TextLabel = new UILabel (), DetailTextLabel = new UILabel ();

        sealed partial class UITableViewCellEx : UITableViewCell {
            internal Element Parent;

            public sealed override void LayoutSubviews () {
                var pe = (ProductElement)Parent;
                pe.LayoutSubviews (ContentView);
            }
        }

        public void LayoutSubviews (UIView container) {
            const int margins = Constants.ELEMENT_MARGIN;
            var bounds = container.Bounds;
            var size = Parent.GetHeight (null, null, bounds.Width);
            var ps = DetailTextLabel.StringSize (Caption, UITableViewCell.DefaultFont, new CGSize (float.MaxValue, float.MaxValue));

            TextLabel.Frame = new CGRect (bounds.X - 2 * margins + size.Width, bounds.Y, bounds.Width + 2 * margins - size.Width - ps.Width, size.Height);
            var frame = TextLabel.Frame;
            // The detail frame starts as a copy of the title frame and moves to x = bounds.Right −
            // caption width − 2·margins. Its size then becomes the caption's measured size.
            frame.Offset (bounds.Right - ps.Width - 2 * margins, 0);
            DetailTextLabel.Frame = frame.MutateSize (width: ps.Width, height: ps.Height);
        }
    }
}
