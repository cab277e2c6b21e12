/*
 * A radio row with an object Tag. CheckedElement marks this row alone in its section. On a tap,
 * RowSelected picks an orange highlight when Tag is a boxed true and a clear one otherwise, runs
 * the base selection, and reloads the row so the colour shows.
 */
using System.Linq;
using Foundation;
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
namespace PianoCompanion.Screens.ChordProgression
{
	public sealed class RadioElementEx : RadioElement
	{
		public RadioElementEx(string caption) : base(caption, null)
		{
		}

		/// <summary>Checks this row of its section (and no other) without telling anyone.</summary>
		public void CheckedElement()
		{
			// Parent must be a Section; every RadioElement in it is set, so exactly this one ends
			// selected.
			foreach (var radio in ((Section)Parent).Elements.OfType<RadioElement>())
				radio.Selected = radio == this;
		}

		internal object Tag
		{
			set;
			get;
		}
		public sealed override void RowSelected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			// Any other Tag, including an int or null, gives a clear highlight.
			if (Tag is bool && (bool)Tag)
			{
				HighlightColor = UIColor.Orange;
			}
			else
			{
				HighlightColor = UIColor.Clear;
			}
			base.RowSelected(dvc, tableView, path);
			// The reload comes after base selection so that the row is redrawn with its new state
			// and colour.
			tableView.ReloadRows(new [] { path }, UITableViewRowAnimation.None);
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	} 
}
