using System;
using Foundation;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Strings;
using Zendelix.Services;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed class RootSelectorElementEventArgs : EventArgs {
        public Semitone Value { get; set; }

        public RootSelectorElementEventArgs (Semitone value) {
            Value = value;
        }
    }

    public sealed class RootSelectorElement : Element {
        public bool IsNullable { get; set; }

        public Semitone Value {
            set {
            }
        }

        public event EventHandler<RootSelectorElementEventArgs> ValueChanged;

        public sealed override void Selected (DialogViewController dc, UITableView tableView, NSIndexPath path) {
            tableView.CellAt (path).SetHighlighted (false, true);

            var s = new UIActionSheet (LocalizedStrings.RootNote);
            s.Tag = path.Row;

            foreach (var i in Engine.Extensions.AllSemitones) {
                s.AddButton (i.TextualDescription ().Slice (0, 1).ToUpper ());
            }
            if (IsNullable) {
                s.AddButton (LocalizedStrings.None.Slice (0, 1).ToUpper ());
            }
            s.AddButton (LocalizedStrings.Cancel);
            s.CancelButtonIndex = s.ButtonCount - 1;

            s.Clicked += (dummy, args) => {
                if (args.ButtonIndex == s.CancelButtonIndex) {
                    return;
                }

                UpdateSemitone (null, (Semitone)args.ButtonIndex);
            };
            s.Layer.CornerRadius = 0;
            s.ShowInView (dc.View.Window);
        }

        void UpdateSemitone (UITableViewCell cell, Semitone semitone) {
        }

        protected sealed override void Dispose (bool disposing) {
            base.Dispose (disposing);
        }
    }
}
