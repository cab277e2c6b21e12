/*
 * Shows a scale as alternating items: a NoteItem with a note name and its interval label, then an
 * IntervalItem with the semitone step to the next entry of the scale formula. ShowScale rebuilds
 * every subview from the scale's note names and GetScaleFormula(0, 0), and the scale service is
 * read through Mvx on each access.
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
	public sealed class ScaleIntervals : UIView {

		// INITIALIZERS

		private const float hPadding = 12.0f;
		private const float vPadding = 2.0f;
		private const float noteWidth = 5.0f;
		private static readonly float intervalHeight;


		// CONSTRUCTORS

		[MethodImpl (MethodImplOptions.NoInlining)]
		public ScaleIntervals ()
		{
		}


		// PUBLIC

		public PianoCompanion.Engine.Services.Scale Scale {
			// Write-only; stores the scale without rebuilding or redrawing, unlike ShowScale.
			[MethodImpl (MethodImplOptions.NoInlining)]
			set { this._scale = value; }
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		public void ShowScale (PianoCompanion.Engine.Services.Scale scale)
		{
			this._scale = scale;
			this._notes = scale.NoteNames;
			this._intervals = scale.GetScaleFormula (0, 0);
			// Every existing subview is removed so repeated calls do not stack rows.
			foreach (var view in this.Subviews)
				view.RemoveFromSuperview ();
			// Step i reads formula entries i and i + 1, so with n notes the formula needs at least
			// n + 1 entries or the index goes out of range. For a formula 0, 2, 4, 5 with three
			// notes, the steps shown are +2, +2, +1.
			for (int i = 0; i < this._notes.Length; i++) {
				var note = new NoteItem ();
				note.Bind (this._notes [i], scale.GetInterval (i));
				this.AddSubview (note);
				var step = new IntervalItem ();
				step.Bind (this._intervals [i + 1] - this._intervals [i]);
				this.AddSubview (step);
			}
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
		protected sealed override void Dispose (bool disposing)
		{
		}


		// PRIVATE

		private ObjectPool<NoteItem> _noteItemPool;
		private ObjectPool<IntervalItem> _intervalItemPool;
		private List<NoteItem> _notesList;
		private List<IntervalItem> _intervalsList;

		private PianoCompanion.Engine.Services.Scale _scale;
		private int[] _intervals;
		private string[] _degrees;
		private string[] _notes;
		private string _degreesStr;
		private string _notesStr;
		private int _length;

		/// <summary>
		/// Read from Mvx&lt;ScaleService&gt;.Instance on every access, not cached.
		/// </summary>
		private ScaleService ScaleService {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get { return (Mvx<ScaleService>.Instance); }
		}


		// INNER CLASSES

		public sealed class NoteItem : UIView {

			// CONSTRUCTORS

			[MethodImpl (MethodImplOptions.NoInlining)]
			public NoteItem ()
			{
			}


			// PUBLIC

			[MethodImpl (MethodImplOptions.NoInlining)]
			public void Bind (string note, string degree)
			{
				// Each call adds new labels, so binding the same item twice leaves the earlier
				// labels underneath.
				this.AddSubview (this._note = new UILabel { Text = note });
				this.AddSubview (this._degree = new UILabel { Text = degree });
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
		}


		public sealed class IntervalItem : UIView {

			// CONSTRUCTORS

			[MethodImpl (MethodImplOptions.NoInlining)]
			public IntervalItem ()
			{
			}


			// PUBLIC

			[MethodImpl (MethodImplOptions.NoInlining)]
			public void Bind (int semitones)
			{
				// The plus is always prefixed, so a negative step shows as "+-1" and zero as "+0".
				this.AddSubview (this._semitones = new UILabel { Text = "+" + semitones });
			}


			[MethodImpl (MethodImplOptions.NoInlining)]
			public sealed override void LayoutSubviews ()
			{
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			public sealed override void Draw (CGRect rect)
			{
			}

			[MethodImpl (MethodImplOptions.NoInlining)]
			protected sealed override void Dispose (bool disposing)
			{
			}


			// PRIVATE

			private UILabel _semitones;
		}
	}
}
