/*
 * Scrolling list of a scale's chords, one ScaleChord row per chord. Update clears all subviews and
 * builds fresh rows from the given list or, when that list is null, from the ChordService's chords
 * for the scale. Each row keeps only a weak reference to the selection callback. When a touch ends
 * on a row, it hands its chord to that callback if the delegate is still alive.
 */
using System;
using System.Collections.Generic;

using ObjCRuntime;
using Foundation;
using UIKit;
using CoreGraphics;

using PianoCompanion.Controls;

using PianoCompanion.Engine.Services;

using System.Runtime.CompilerServices;

namespace PianoCompanion
{
	public sealed class ScaleChords : UIScrollView {

		// INITIALIZERS

		private const int ButtonWidth = 100;


		// CONSTRUCTORS

		[MethodImpl (MethodImplOptions.NoInlining)]
		public ScaleChords (ChordGroup group, bool isLocked = false)
		{
		}


		// PUBLIC

		public string Label {
			// Writes straight into _name, so that label must exist before this setter runs.
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { this._name.Text = value; }
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Update (Scale scale, List<Chord> chords, WeakReference<System.Action<Chord>> selectCallback, WeakReference<System.Action> unlockHandler, bool isLocked)
		{
			this._scale = scale;
			// Removes every subview, not only earlier rows, before the new rows are added.
			foreach (var view in this.Subviews)
				view.RemoveFromSuperview ();
			// A non-null list is used even when empty, giving no rows; only null falls back to
			// GetChordsForScale.
			foreach (var chord in chords ?? Zendelix.Services.Container.Instance.Get<ChordService> ().GetChordsForScale (scale))
				this.AddSubview (new ScaleChord (chord, selectCallback, isLocked));
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		private void HandleUnlock (Object sender, EventArgs e)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void LayoutSubviews ()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		protected sealed override void Dispose (bool disposing)
		{
		}


		// PRIVATE

		PianoCompanion.Engine.Services.Scale _scale;
		private List<ScaleChord> _list;
		private UILabel _name;
		private UIButton _unlock;
		private bool _commonChordsMode;
		private WeakReference<System.Action> _handleUnlock;


		// INNER CLASSES

		public sealed class ScaleChord : UIView {

			// CONSTRUCTORS

			[MethodImpl (MethodImplOptions.NoInlining)]
			public ScaleChord (bool isLocked)
			{
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public ScaleChord (WeakReference<Action<Chord>> selectCallback, bool isLocked)
			{
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public ScaleChord (Chord chord, WeakReference<Action<Chord>> selectCallback, bool isLocked)
			{
				// Sets its state through Bind, the same path used to rebind an existing row.
				this.Bind (chord, selectCallback, isLocked);
			}


			// PUBLIC

			/// <summary>Shows the chord's name; a tap on it gives the chord to the callback.</summary>
			[MethodImpl (MethodImplOptions.NoInlining)]
			public void Bind (Chord chord, WeakReference<Action<Chord>> selectCallback, bool isLocked = false)
			{
				this._chord = chord;
				this._rightButtonTapped = selectCallback;
				// Removing the old label keeps one name label after a rebind; on the first Bind
				// _name is null and ?. skips the call. The chord must be non-null because its Name
				// is read.
				this._name?.RemoveFromSuperview ();
				this.AddSubview (this._name = new UILabel { Text = chord.Name });
			}


			[MethodImpl (MethodImplOptions.NoInlining)]
			private void HandleRightIcon (Object sender, EventArgs e)
			{
			}


			[MethodImpl (MethodImplOptions.NoInlining)]
			private void TogglePianoNotes (Object sender, EventArgs e)
			{
			}


			[MethodImpl (MethodImplOptions.NoInlining)]
			public sealed override void TouchesEnded (NSSet touches, UIEvent evt)
			{
				Action<Chord> selected;
				// If no reference was given or the delegate has been collected, the touch selects
				// nothing.
				if (this._rightButtonTapped != null && this._rightButtonTapped.TryGetTarget (out selected))
					selected (this._chord);
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public sealed override void LayoutSubviews ()
			{
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			protected sealed override void Dispose (bool disposing)
			{
			}


			// PRIVATE

			private ChordService _chordService;
			private ScaleService _scaleService;

			private Chord _chord;
			private UILabel _name;
			private UILabel _notes;
			private PianoCompanion.Controls.VCPianoSmall _piano;

			private UIImageView _leftPanel;
			private CoreAnimation.CALayer _leftPanelBorder;
			private UIButton _rightIcon;
			private WeakReference<Action<Chord>> _rightButtonTapped;

			private bool _addMode;
			private Zendelix.Services.ILocalization _loc;
		}
	}
}
