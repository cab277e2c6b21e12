/*
 * A table row that reacts to selection by fading out the cell's highlight and then invoking the
 * Tapped callback. Its nested cell type exposes Bind and LayoutSubviews, but neither has a body.
 */
using System;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed class AddListItemElement : Element {
        sealed class UITableViewCellEx : UITableViewCell {
            public void Bind (string localId) {
            }

            public sealed override void LayoutSubviews () {
            }
        }

        public Action Tapped { get; set; }
        
        public sealed override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path) {
            tableView.CellAt (path).SetHighlighted (false, true);
            // Tapped is optional; when it is unset, selecting the row only removes the highlight.
            if (Tapped != null) {
                Tapped ();
            }
        }

        protected sealed override void Dispose (bool disposing) {
            base.Dispose (disposing);
        }
    }
}
