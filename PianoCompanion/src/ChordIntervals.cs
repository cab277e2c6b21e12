/*
 * Shows a chord as a row of NoteItem views, each able to show a note with a full degree, a
 * simplified degree and an interval. Setting IsSimplified pushes the flag to every item already in
 * the notes list. Each item then swaps which of its labels are hidden and asks for a redraw. The
 * view keeps an object pool of NoteItem next to that list, and reads the chord service through Mvx
 * on every access.
 */
using System.Collections.Generic;

using UIKit;
using CoreGraphics;
using Foundation;

using Zendelix;
using PianoCompanion.Controls;

using PianoCompanion.Engine.Services;

using System.Runtime.CompilerServices;

namespace PianoCompanion
{
	public sealed class ChordIntervals : UIView {

		// INITIALIZERS

		private const float hPadding = 20.0f;
		private const float vPadding = 5.0f;
		private const float noteWidth = 34.0f;
		private static readonly float intervalHeight;


		// CONSTRUCTORS

		[MethodImpl (MethodImplOptions.NoInlining)]
		public ChordIntervals ()
		{
		}


		// PUBLIC

		public PianoCompanion.Engine.Services.Chord Chord {
			// Write-only; it stores the chord without rebuilding the items or redrawing.
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { this._chord = value; }
		}

		public bool IsSimplifiedDegrees {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				// Only items already in the list change; with an empty list this just redraws, and
				// the list must be non-null or the loop throws.
				for (int i = 0; i < this._notesList.Count; i++) {
					NoteItem noteitem = this._notesList[i];
					noteitem.IsSimplified = value;
				}
				this.SetNeedsDisplay();
			}
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		public void ShowChord (PianoCompanion.Engine.Services.Chord chord)
		{
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		private void ClearIntervals ()
		{
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void LayoutSubviews ()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void TouchesEnded (NSSet touches, UIEvent evt)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void ToggleDegrees (bool simplified)
		{
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		protected sealed override void Dispose (bool disposing)
		{
		}


		// PRIVATE

		private ObjectPool<NoteItem> _noteItemPool;
		private List<NoteItem> _notesList;

		private Chord _chord;
		private int[] _intervals;
		private string[] _degrees;
		private string[] _degreesSimplified;
		private string[] _notes;
		private int _length;

		/// <summary>
		/// Read from Mvx&lt;ChordService&gt;.Instance each time instead of being cached in a field.
		/// </summary>
		private ChordService ChordService {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return (Mvx<ChordService>.Instance); }
		}


		// INNER CLASSES

		public sealed class NoteItem : UIView {

			// PROPERTIES

			private const float IntervalSize = 32.0f;

			public bool IsSimplified {
				[MethodImpl (MethodImplOptions.NoInlining)]
				set {
					// True shows the simplified degree with the interval and hides the full
					// degree; false shows the full degree alone. For example, true leaves _degree
					// hidden while _degreeSimplified and _interval are visible.
					if (value) {
						this._degree.Hidden = true;
						this._degreeSimplified.Hidden = false;
						this._interval.Hidden = false;

					} else {
						this._degree.Hidden = false;
						this._degreeSimplified.Hidden = true;
						this._interval.Hidden = true;
					}
					this.SetNeedsDisplay();
				}
			}


			[MethodImpl (MethodImplOptions.NoInlining)]
			public void ToggleDegree (bool simplified)
			{
			}


			// CONSTRUCTORS

			[MethodImpl (MethodImplOptions.NoInlining)]
			public NoteItem ()
			{
			}


			// PUBLIC

			[MethodImpl (MethodImplOptions.NoInlining)]
			public void Bind (string note, string degree, string degreeSimplified, string interval)
			{
			}


			[MethodImpl (MethodImplOptions.NoInlining)]
			public sealed override void LayoutSubviews ()
			{
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public sealed override void Draw (CGRect rect)
			{
			}


			// PRIVATE

			private UILabel _note;
			private UILabel _degree;
			private UILabel _degreeSimplified;
			private UILabel _interval;

			private bool _isSimplified;
		}
	}
}
