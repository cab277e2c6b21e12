/*
 * A row that lists the scales similar to a given one. Each appears as a button titled with the
 * scale's name and a percentage taken from the scale service, and tapping a button hands that
 * scale to the callback.
 */
using System;
using CoreGraphics;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using UIKit;
using PianoCompanion.Helper;

namespace PianoCompanion.Controls {
    public sealed partial class SimilarScalesElement : Element, IElementSizing {
        const string CellId = "SimilarScalesCell";

        public static void RegisterClassForCellReuse (UITableView tableView) {
            tableView.RegisterClassForCellReuse (typeof (UITableViewCellEx), CellId);
        }

        protected sealed override void Dispose (bool disposing) {
            base.Dispose (disposing);
        }

        public sealed class UITableViewCellEx : UITableViewCell {
            /// <summary>
            /// Buttons are appended on every call, and those from earlier calls stay in the content
            /// view.
            /// </summary>
            public void Update (Scale scale, Action<Scale> callback) {
                foreach (var similar in DataSource.ScaleService.GetSimilarScales (scale)) {
                    var button = new UIButton ();
                    button.SetTitle (similar.Key.Name + " " + similar.Value + "%", UIControlState.Normal);
                    // Each lambda captures its own iteration variable, because foreach creates a
                    // fresh one per pass; so each button reports the scale it was made for.
                    button.TouchUpInside += (sender, e) => callback (similar.Key);
                    ContentView.AddSubview (button);
                }
            }

            public sealed override void LayoutSubviews () {
            }

            protected sealed override void Dispose (bool disposing) {
                base.Dispose (disposing);
            }
        }
    }
}
