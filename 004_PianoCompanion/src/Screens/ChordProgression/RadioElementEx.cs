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
		internal object Tag
		{
			set;
			get;
		}
		public sealed override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			if (Tag is bool && (bool)Tag)
			{
				HighlightColor = UIColor.Orange;
			}
			else
			{
				HighlightColor = UIColor.Clear;
			}
			base.Selected(dvc, tableView, path);
			tableView.ReloadRows(new [] { path }, UITableViewRowAnimation.None);
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	} 
}
