/*
 * Collection view controller that shows the chord service's recent chords as one button per chord,
 * newest first. Refresh removes every subview of View and reads RecentChords from the ChordService
 * in the Zendelix container. It then adds a fresh RecentCell for each chord, handing it the
 * current ChordSelected callback. Each cell captures that callback when it binds, so ChordSelected
 * must be set before Refresh runs (ViewDidLoad calls Refresh) or again before the next Refresh.
 */
using System;
using UIKit;
using PianoCompanion.Engine.Services;
using CoreGraphics;
using Zendelix;
using Foundation;
using PianoCompanion.Screens.ChordProgression;
using Zendelix.Controls;
#pragma warning disable 1591


namespace PianoCompanion
{
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Preserve keeps all members through the Xamarin linker, so members reached only from native
	/// code or by reflection remain.
	/// </summary>
	[Preserve(AllMembers = true)]
    public sealed class RecentChords : UICollectionViewController, IReloadableData
	{
		[Preserve(AllMembers = true)]
		public sealed class RecentCell : UICollectionViewCell
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            public void Bind(Chord chord, System.Action<Chord> chordSelected, bool isSelected)
			{
                // Each button is 60 by 30 points at the cell origin; a tap passes the bound chord
                // to chordSelected, and with a null callback the tap does nothing.
                var button = new UIButton(new CGRect(0, 0, 60, 30));
                button.SetTitle(chord.Name, UIControlState.Normal);
                button.Selected = isSelected;
                button.TouchUpInside += (s, e) => chordSelected?.Invoke(chord);
                AddSubview(button);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void LayoutSubviews()
            {
                base.LayoutSubviews();
            }
		}

		System.Action<Chord> chordSelected;
		bool addMode;

		public System.Action<Chord> ChordSelected
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
set
			{
				chordSelected = value;
			}
		}

		public bool AddMode
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
set
			{
				addMode = value;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
public void Refresh()
		{
			foreach (var cell in View.Subviews)
				cell.RemoveFromSuperview();
			// Newest first: the service keeps the chords oldest first.
			foreach (var chord in System.Linq.Enumerable.Reverse(Zendelix.Services.Container.Instance.Get<ChordService>().RecentChords))
			{
				var cell = new RecentCell();
				cell.Bind(chord, chordSelected, false);
				View.AddSubview(cell);
			}
			View.SetNeedsLayout();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
public sealed override void ViewDidLoad ()
		{
            base.ViewDidLoad();
            Refresh();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
public sealed override void ViewWillLayoutSubviews ()
		{
            base.ViewWillLayoutSubviews();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
public void Reload()
		{
			// Only requests a layout pass; it does not reread the recent list, which Refresh does.
			View.SetNeedsLayout ();
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
protected sealed override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
		}
	}
}
