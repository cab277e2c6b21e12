/*
 * Lets the user pick a scale type from an action sheet that lists the built-in, non-custom scales.
 * GetCell shows the current type's name. A tap on the sheet stores the picked scale's Id as Type,
 * raises Changed and reloads the table, so GetCell shows the new name.
 */
using System;
using System.Linq;
using Foundation;
using MonoTouch.Dialog;
using Sonorous.Theory;
using UIKit;
using PianoCompanion.Helper;

namespace PianoCompanion.Controls {
    /// <summary>A row choosing the type of a scale among the built-in scales, in an action sheet.</summary>
    public sealed class ScaleTypeSelectorElement : Element, IBadgable {
        public ScaleTypeSelectorElement (ScaleType type) : base ("Type") {
            Type = type;
        }

        public ScaleType Type { get; set; }

        public event EventHandler Changed;

        public override UITableViewCell GetCell (UITableView tv) {
            var cell = base.GetCell (tv);
            cell.DetailTextLabel.Text = DataSource.ScaleService.Scales [(int)Type].Name;
            return cell;
        }

        public override void Selected (DialogViewController dc, UITableView tableView, NSIndexPath path) {
            var scales = DataSource.ScaleService.Scales.Values.Where (o => !o.IsCustom).ToArray ();
            var sheet = new UIActionSheet ("Type");
            foreach (var scale in scales)
                sheet.AddButton (scale.Name);
            sheet.Clicked += (sender, args) => {
                // Button index i maps to scales[i] because the buttons were added in the array's
                // order.
                Type = (ScaleType)scales [(int)args.ButtonIndex].Id;
                Changed?.Invoke (this, EventArgs.Empty);
                tableView.ReloadData ();
            };
            sheet.ShowInView (dc.View);
        }
    }
}
