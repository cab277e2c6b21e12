/*
 * A row with a caption label and a slider that fills the remaining width. The frames are computed
 * in two places: the nested cell uses a 14-point margin, while the element's LayoutSubviews uses
 * ELEMENT_MARGIN plus one. Selecting the row only clears its highlight. OnLabelTouched raises
 * LabelTouched with the slider's value truncated to an integer.
 */
using System;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed partial class SliderElement : Element {
        readonly UILabel textLabel = new UILabel ();
        readonly UISlider slider = new UISlider ();

        sealed partial class UITableViewCellEx : UITableViewCell {
            internal Element Parent;

            public sealed override void LayoutSubviews () {
                var parent = (SliderElement)Parent;
                const int margins = 14;
                var container = ContentView;
                var bounds = container.Bounds;
                // SizeThatFits with a zero size returns the label's natural size for its current
                // text.
                var tSize = parent.textLabel.SizeThatFits (new CGSize ());

                parent.textLabel.Frame = new CGRect (bounds.X + margins, bounds.Y + (bounds.Height - tSize.Height) / 2, tSize.Width, bounds.Height);
                // The slider starts one margin after the label and leaves two margins on the
                // right, so width = bounds width − 4·14 − label width; for example, 320 − 56 − 60
                // = 204.
                parent.slider.Frame = new CGRect (bounds.X + 2 * margins + tSize.Width, bounds.GetMidY () - parent.slider.Frame.Height / 2, bounds.Width - 4 * margins - tSize.Width, parent.slider.Frame.Height);
            }
        }

        public int Offset { get; set; }
        public int Value {
            set {
            }
        }

        public event EventHandler<NumericElementEventArgs> LabelTouched;
        public event EventHandler<NumericElementEventArgs> ValueChanged;
        public event EventHandler<NumericElementEventArgs> ValueChangeEnded;

        public sealed override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path) {
            tableView.CellAt (path).SetHighlighted (false, true);
        }

        void OnLabelTouched (object sender, EventArgs e) {
            var handler = LabelTouched;
            if (handler != null) {
                // The cast truncates toward zero, so a slider value of 3.9 is reported as 3.
                handler (this, new NumericElementEventArgs ((int)slider.Value));
            }
        }

        public void LayoutSubviews (UIView container) {
            const int margins = Constants.ELEMENT_MARGIN + 1;
            var bounds = container.Bounds;
            var tSize = textLabel.SizeThatFits (new CGSize ());

            textLabel.Frame = new CGRect (bounds.X + margins, bounds.Y + (bounds.Height - tSize.Height) / 2, tSize.Width, bounds.Height);
            slider.Frame = new CGRect (bounds.X + 2 * margins + tSize.Width, bounds.GetMidY () - slider.Frame.Height / 2, bounds.Width - 4 * margins - tSize.Width, slider.Frame.Height);
        }

        protected sealed override void Dispose (bool disposing) {
            base.Dispose (disposing);
        }
    }
}
