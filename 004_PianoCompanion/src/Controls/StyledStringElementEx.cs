using Foundation;
using MonoTouch.Dialog;
using PianoCompanion.Dto.Purchases;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Resources;
using PianoCompanion.Services;
using PianoCompanion.Services.Iaps;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed partial class StyledStringElementEx : StyledStringElement {
        void Init () {
        }

        public void Update (string price) {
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
