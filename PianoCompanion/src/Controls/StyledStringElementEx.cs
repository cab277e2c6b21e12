/*
 * A styled string row that holds a detail label for a price. Update creates the label the first
 * time it is called and then sets its text.
 */
using Foundation;
using MonoTouch.Dialog;
using PianoCompanion.Engine;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed partial class StyledStringElementEx : StyledStringElement {
        UILabel DetailTextLabel;

        void CreateCell () {
            DetailTextLabel = new UILabel ();
        }

        void Init () {
        }

        public void Update (string price) {
            // The label is created on first use, so Update works without any earlier setup.
            if (DetailTextLabel == null) {
                CreateCell ();
            }
            DetailTextLabel.Text = price;
        }

        protected sealed override void Dispose (bool disposing) {
            base.Dispose (disposing);
        }
    }
}
