using System;
using System.Linq;
using Foundation;
using MonoTouch.Dialog;
using UIKit;

namespace PianoCompanion.Controls
{
	/// <summary>A text row whose tap hands its cell to the action; GetActiveCell, when set, makes the cell the row shows.</summary>
	public class CellStringElement : StringElement
	{
		readonly Action<UITableViewCell> _tapped;

		public CellStringElement(string caption, Action<UITableViewCell> tapped) : base(caption)
		{
			_tapped = tapped;
		}

		public Func<UITableViewCell> GetActiveCell { get; set; }

		public UITableViewCell GetCell()
		{
			return base.GetCell(null);
		}

		public override UITableViewCell GetCell(UITableView tv)
		{
			return GetActiveCell == null ? base.GetCell(tv) : GetActiveCell();
		}

		public override void Selected(DialogViewController dvc, UITableView tableView, NSIndexPath path)
		{
			_tapped(GetCell(tableView));
		}
	}

	/// <summary>Hooks rows to the taps that reach them.</summary>
	public static class TouchAccessibility
	{
		/// <summary>Every radio row of the section reports its taps to the handler.</summary>
		public static void AccessibleRadioGroup(Section section, EventHandler selected)
		{
			foreach (var radio in section.Elements.OfType<RadioElement>())
				radio.Tapped += selected;
		}

		/// <summary>The rows of the root hook nothing of their own to drop.</summary>
		public static void RemoveAll(RootElement root)
		{
		}
	}

	public static class TapAccessibility
	{
		/// <summary>A row is reached by a tap as it is: nothing to add.</summary>
		public static void Accessibile(Element element, bool accessible)
		{
		}
	}
}
