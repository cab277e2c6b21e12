/*
 * Nested in ReverseChords, a MonoTouch.Dialog controller for listing chords, built on an
 * empty-captioned root element. Its element type registers a plain UITableViewCell class with the
 * table under the reuse identifier "CellReverseChord", and the controller reloads its table once
 * the base view set-up is done. [Preserve(AllMembers = true)] keeps the members from being removed
 * by the Xamarin linker when they are reached only from native code or reflection.
 */
using UIKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;
using Zendelix;
using System.Timers;
using Timer = System.Timers.Timer;
using PianoCompanion.Helper;
using PianoView;
using PianoCompanion.Controls;
using PianoCompanion.Screens.ChordProgression;
using Foundation;
using ObjCRuntime;
using CoreGraphics;
#pragma warning disable 1591

namespace PianoCompanion
{
	using System.Runtime.CompilerServices;

	[Preserve(AllMembers = true)]
    public sealed partial class ReverseChords : BaseUIViewController, IReloadableData
	{
		public sealed class ChordsDialog : BaseDialogViewController
		{
			[Preserve(AllMembers = true)]
			public sealed class ChordItemElement : Element
			{
                public ChordItemElement(string caption) : base(caption)
                {
                }

                [MethodImpl(MethodImplOptions.NoInlining)]
                public static void RegisterClassForCellReuse(UITableView tableView)
				{
					// Cells dequeued under "CellReverseChord" then come back as UITableViewCell
					// instances; the identifier string must match the one used when dequeuing.
					tableView.RegisterClassForCellReuse( typeof(UITableViewCell), new NSString ("CellReverseChord"));
				}

                [MethodImpl(MethodImplOptions.NoInlining)]
                public void AccessoryTapped(NSIndexPath indexPath)
				{
				}

                [MethodImpl(MethodImplOptions.NoInlining)]
                public sealed override void Selected (DialogViewController dvc, UITableView tableView, NSIndexPath path)
				{
				}

                [MethodImpl(MethodImplOptions.NoInlining)]
                protected sealed override void Dispose (bool disposing)
				{
					base.Dispose (disposing);
				}
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            public ChordsDialog(ReverseChords owner) : base(new RootElement(string.Empty))
			{
			}

            /// <summary>Int to bind to specified chord</summary>
            /// <value>The root note.</value>
            public int RootNote
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
set
                {
                }
			}
            
            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void ViewDidLoad()
            {
                // The base call comes first so that the dialog's TableView exists and is set up
                // before ReloadData asks it for rows.
                base.ViewDidLoad();
                TableView.ReloadData();
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected sealed override void Dispose (bool disposing)
			{
				base.Dispose (disposing);
			}
		}
	}
}
