/*
 * A dialog row that carries the track item and scale a chord is chosen for. It is paired with a
 * nested cell type that table views register under CellId, so that cells dequeued with that
 * identifier are of this type. The cell's Bind receives the track, the item and the scale, plus
 * callbacks for seventh, chord and inversion changes.
 */
using System;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using MonoTouch.Dialog;
using PianoCompanion.Dto;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using Zendelix.Dto;
using Zendelix.Engine;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed partial class ChordChooserElement : Element, IElementSizing {
        const string CellId = "ChordChooserCell";

        public TrackItem TrackItem { get; set; }

        public Scale Scale { get; set; }

        /// <summary>
        /// Call this on a table view before it dequeues cells with CellId, because the string and
        /// the registered type are only linked here.
        /// </summary>
        public static void RegisterClassForCellReuse (UITableView tableView) {
            tableView.RegisterClassForCellReuse (typeof (UITableViewCellEx), CellId);
        }

        void OnTabChanged () {
        }

        protected sealed override void Dispose (bool disposing) {
            base.Dispose (disposing);
        }

        public sealed class UITableViewCellEx : UITableViewCell {
            
            public void Bind (Track track, TrackItem item, Scale scale, Action onSeventhChanged, Action<Chord> onChordChanged, Action onInversionChanged) {
            }

            public sealed override void LayoutSubviews () {
            }

            protected sealed override void Dispose (bool disposing) {
                base.Dispose (disposing);
            }
        }
    }
}
