/*
 * A table section whose header is a custom view with a RightTouched event. The handler given to
 * the section constructor is subscribed to that header, and RightButtonTouched re-raises the event
 * with the header as the sender.
 */
using System;
using MonoTouch.Dialog;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed class SectionEx : Section {
        public sealed class SectionHeaderEx : UIView {
            public event EventHandler RightTouched;

            public SectionHeaderEx (string caption, EventHandler touched = null) {
                // Adding a null handler is allowed and leaves the event with no subscribers.
                RightTouched += touched;
            }

            private void RightButtonTouched (object sender, EventArgs e) {
                var handler = RightTouched;
                if (handler != null) {
                    handler (this, e);
                }
            }

            protected sealed override void Dispose (bool disposing) {
                base.Dispose (disposing);
            }
        }

        public SectionEx (string caption, EventHandler touched = null) {
            // The caption goes both to the section and to the header view built below.
            Caption = caption;

            HeaderView = new SectionHeaderEx (caption, touched);
        }
        
        protected sealed override void Dispose (bool disposing) {
            base.Dispose (disposing);
        }
    }
}
