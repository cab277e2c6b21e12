using Foundation;
using MonoTouch.Dialog;
using UIKit;
using PianoCompanion.Helper;

namespace PianoCompanion
{
	/// <summary>A row holding a view: the keyboard or the staff of the chord details.</summary>
	public sealed class KeyboardElement : Element
	{
		public UIView View { get; set; }

		public override UITableViewCell GetCell (UITableView tv)
		{
			var cell = new UITableViewCell (UITableViewCellStyle.Default, nameof (KeyboardElement));
			cell.ContentView.AddSubview (View);
			return cell;
		}
	}

	/// <summary>The "Play" row: sounds the chord the details show.</summary>
	public sealed class PlayChordElement : Element
	{
		public PlayChordElement (bool isLookup) : base ("Play".LocalizedString ())
		{
		}

		public override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			ChordPlayer.Chord?.PlayChordOnce ();
		}
	}
}
