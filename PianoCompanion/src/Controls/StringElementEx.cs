/*
 * A string row that carries an arbitrary Tag and disposes it with the row when the Tag is
 * disposable. Both taps and selections are routed through OnSelected, a partial method whose calls
 * compile away if no part implements it.
 */
using System;
using Foundation;
using MonoTouch.Dialog;
using UIKit;

namespace PianoCompanion.Controls {
    public partial class StringElementEx : StringElement {
        public object Tag { get; set; }

        partial void OnSelected ();

        protected void OnTapped (EventArgs e) {
            // This looks up the containing table twice, so the row must already sit in a table
            // that has an active controller.
            Selected (GetContainerTableView ().GetActiveController (), GetContainerTableView (), IndexPath);
        }

        public sealed override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path) {
            tableView.CellAt (path).SetHighlighted (false, true);
            OnSelected ();
        }

        protected sealed override void Dispose (bool disposing) {
            if (disposing) {
                if (Tag is IDisposable) {
                    ((IDisposable)Tag).Dispose ();
                }
            }
            base.Dispose (disposing);
        }
    }
}
