using MonoTouch.Dialog;
using UIKit;
using PianoCompanion.Engine.Services;

namespace PianoCompanion
{
	/// <summary>A table row showing a scale's notes with their degrees and the steps between them.</summary>
	public sealed partial class ScaleIntervalsElement
	{
		readonly Scale _scale;

		public ScaleIntervalsElement(Scale scale)
		{
			_scale = scale;
		}

		public override UITableViewCell GetCell(UITableView tv)
		{
			var cell = new UITableViewCellEx();
			cell.Bind(_scale);
			return cell;
		}

		public sealed partial class UITableViewCellEx
		{
			ScaleIntervals _intervals;
		}
	}
}
