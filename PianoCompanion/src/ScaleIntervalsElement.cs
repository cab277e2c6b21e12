/*
 * Dialog element whose table cell hosts a ScaleIntervals view that shows a scale.
 * RegisterClassForCellReuse ties UITableViewCellEx to the "CellScaleIntervals" identifier, so a
 * table dequeuing with that identifier gets this cell type.
 */
using UIKit;

using CoreGraphics;
using MonoTouch.Dialog;

using PianoCompanion.Engine.Services;
using PianoCompanion.Controls;
using Foundation;
using System.Runtime.CompilerServices;
using Zendelix;

namespace PianoCompanion
{
	public sealed partial class ScaleIntervalsElement : Element, IElementSizing
	{

		public sealed partial class UITableViewCellEx : UITableViewCell
		{


            [MethodImpl(MethodImplOptions.NoInlining)]
            void InitCell()
			{
				
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void LayoutSubviews()
			{
				base.LayoutSubviews ();
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Bind(Scale scale)
			{
				// The ScaleIntervals view is created and added only on the first Bind; a reused
				// cell keeps it and just shows the new scale.
				if (_intervals == null)
					ContentView.AddSubview(_intervals = new ScaleIntervals());
				_intervals.ShowScale(scale);
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected sealed override void Dispose (bool disposing)
			{
				base.Dispose (disposing);
			}
		}

		static ScaleIntervalsElement()
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
public static void RegisterClassForCellReuse(UITableView tableView)
        {
            tableView.RegisterClassForCellReuse(typeof(UITableViewCellEx), new NSString("CellScaleIntervals"));
		}
	}
}
