/*
 * A dialog element that builds a StaffCell from its properties. Its properties can be set from
 * outside but only read from inside, and only GetCell reads them. GetCell shows, in this order of
 * precedence, a given View, else the chord, else the scale with its octave and index, and the mode
 * is applied first so each Bind takes the right branch.
 */
using Foundation;
using UIKit;
using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;

namespace PianoCompanion.Controls
{
	public sealed class StaffElement : MonoTouch.Dialog.Element, MonoTouch.Dialog.IElementSizing
	{
		static StaffElement()
		{
		}
		public Scale Scale
		{
			set;
			private get;
		}
		public Chord Chord
		{
			set;
			private get;
		}
		public StaffElementMode Mode
		{
			set;
			private get;
		}
		public int? Octave
		{
			set;
			private get;
		}
		public int? ScaleIndex
		{
			set;
			private get;
		}

		/// <summary>A staff view shown in the row in place of the drawn lines (the chord details' notation).</summary>
		public UIView View { get; set; }

		public override UITableViewCell GetCell(UITableView tv)
		{
			// A new cell on every call; it is not dequeued from the table.
			var cell = new StaffCell { Mode = Mode };
			if (View != null)
				cell.ContentView.AddSubview(View);
			else if (Chord != null)
				cell.Bind(Chord);
			else if (Scale != null)
				cell.Bind(Scale, Octave, ScaleIndex);
			return cell;
		}

		public static void RegisterClassForCellReuse(UITableView table)
		{
			// Registers StaffCell under StaffCell.CellKey for tables that dequeue it.
			table.RegisterClassForCellReuse(typeof(StaffCell), StaffCell.CellKey);
		}
		protected override void Dispose(bool disposing)
		{
			// On disposing, the element drops its scale and chord and returns to the default mode.
			if (disposing)
			{
				this.Scale = null;
				this.Chord = null;
				this.Mode = default(StaffElementMode);
				this.Octave = null;
				this.ScaleIndex = null;
			}
			base.Dispose(disposing);
		}
	} 
}
