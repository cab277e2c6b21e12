/*
 * Shows the name of the ChordService.Catalogue entry at TypeIndex as the row's detail. A tap lists
 * every catalogue entry in an action sheet. The chosen button's index becomes TypeIndex, then
 * Changed fires and the table reloads.
 */
using System;
using Foundation;
using MonoTouch.Dialog;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls {
    /// <summary>A row choosing the type of a chord among the built-in chord types, in an action sheet; TypeIndex is the type's number.</summary>
    public sealed class ChordTypeSelectorElement : Element, IBadgable {
        public ChordTypeSelectorElement () : base ("Type") {
        }

        public int TypeIndex { get; set; }

        public event EventHandler Changed;

        public override UITableViewCell GetCell (UITableView tv) {
            var cell = base.GetCell (tv);
            cell.DetailTextLabel.Text = ChordService.Catalogue [TypeIndex].Name;
            return cell;
        }

        public override void Selected (DialogViewController dc, UITableView tableView, NSIndexPath path) {
            var sheet = new UIActionSheet ("Type");
            foreach (var type in ChordService.Catalogue)
                sheet.AddButton (type.Name);
            sheet.Clicked += (sender, args) => {
                // Buttons were added in catalogue order, so the button index is the catalogue
                // index. For example, the third button sets TypeIndex to 2.
                TypeIndex = (int)args.ButtonIndex;
                Changed?.Invoke (this, EventArgs.Empty);
                tableView.ReloadData ();
            };
            sheet.ShowInView (dc.View);
        }
    }
}
