/*
 * A row for choosing a root note. It shows the current Root's name as detail text. When selected,
 * it opens an action sheet with a button for each note in NotesWithSharps, then None if
 * IsNullable, then Cancel. Picking a note or None sets Root, raises ValueChanged and then Changed,
 * and reloads the table so the new name appears.
 */
using System;
using Foundation;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using UIKit;

namespace PianoCompanion.Controls {
    public sealed class RootSelectorElementEventArgs : EventArgs {
        public Semitone Value { get; set; }

        public RootSelectorElementEventArgs (Semitone value) {
            Value = value;
        }
    }

    public sealed class RootSelectorElement : Element, IBadgable {
        public bool IsNullable { get; set; }

        public RootSelectorElement (Semitone root) : base ("Root") {
            Root = root;
        }

        public Semitone Root { get; set; }

        public event EventHandler Changed;

        /// <summary>
        /// Assigning Value only sets Root and raises neither event, unlike a choice made from the
        /// sheet.
        /// </summary>
        public Semitone Value {
            set {
                Root = value;
            }
        }

        public override UITableViewCell GetCell (UITableView tv) {
            var cell = base.GetCell (tv);
            // A null Root leaves the detail text empty.
            cell.DetailTextLabel.Text = Root == null ? null : Root.Name;
            return cell;
        }

        public event EventHandler<RootSelectorElementEventArgs> ValueChanged;

        public sealed override void Selected (DialogViewController dc, UITableView tableView, NSIndexPath path) {
            tableView.CellAt (path).SetHighlighted (false, true);

            var sheet = new UIActionSheet ("Root note");
            
            foreach (var note in Semitone.NotesWithSharps) {
                sheet.AddButton (note.Name);
            }
            if (IsNullable) {
                sheet.AddButton ("None");
            }
            sheet.AddButton ("Cancel");
            // Cancel is added last, so its index is the button count minus one.
            sheet.CancelButtonIndex = sheet.ButtonCount - 1;

            sheet.Clicked += (sender, args) => {
                if (args.ButtonIndex == sheet.CancelButtonIndex) {
                    return;
                }

                // Any other button index is cast straight to a Semitone, so button i stands for
                // semitone i. Index 12 maps to null, which is the None button only when
                // NotesWithSharps holds twelve notes.
                UpdateSemitone (null, args.ButtonIndex == 12 ? null : (Semitone)(int)args.ButtonIndex);
                tableView.ReloadData ();
            };
            sheet.ShowInView (dc.View.Window);
        }

        void UpdateSemitone (UITableViewCell cell, Semitone semitone) {
            Root = semitone;
            ValueChanged?.Invoke (this, new RootSelectorElementEventArgs (semitone));
            Changed?.Invoke (this, EventArgs.Empty);
        }

        protected sealed override void Dispose (bool disposing) {
            base.Dispose (disposing);
        }
    }
}
