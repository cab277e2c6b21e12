/*
 * An entry row with a Changing event; OnChanging raises it with the row itself as the sender, not
 * the sender that reached OnChanging.
 */
using System;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using Zendelix.Services;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed class EntryElementEx : BaseEntryElement {
        public event EventHandler Changing;

        void OnChanging (object sender, EventArgs e) {
            var handler = Changing;
            if (handler != null) {
                handler (this, e);
            }
        }
    }
}
