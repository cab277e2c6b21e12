/*
 * Wraps a segmented control that picks a chord filter mode, saves the choice to the settings and
 * calls a refresh callback supplied by the owner. Segment index i stands for the i-th mode of
 * RuntimeStringDictionary.CHORDS_FILTER_MODES, and the control is laid out with 15-point side margins.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls
{
	public sealed partial class ChordsFilter : UIView
	{
		private UISegmentedControl _chordsFilter;
		/// <summary>
		/// Invoked after every change of mode, so it must be non-null. Dispose clears it.
		/// </summary>
		private Action _refreshNeeded;
		private ChordsFilterMode _filterMode;

				/// <summary>
		/// Gets the filtermode.
		/// </summary>
		/// <value>The filtermode.</value>
		public ChordsFilterMode FilterMode
		{ 
			get
			{
				return this._filterMode;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PianoCompanion.Controls.ChordsFilter"/> class.
		/// </summary>
		/// <param name="frameRect">Frame rect.</param>
		/// <param name="refreshNeeded">Refresh needed.</param>
		public ChordsFilter (CGRect frameRect, Action refreshNeeded) : base(frameRect)
		{
			this._filterMode = ChordsFilterMode.All;
			this._refreshNeeded = refreshNeeded;

			_chordsFilter = new UISegmentedControl (RuntimeStringDictionary.UI_CHORDS_FILTER);
			_chordsFilter.SelectedSegment = Array.IndexOf (RuntimeStringDictionary.CHORDS_FILTER_MODES, _filterMode);
			_chordsFilter.ValueChanged += ValueChangedHandler;
			_chordsFilter.TintColor = PianoCompanion.Engine.MainServices.mainServices.Theme.THEME_PRIMARY_COLOR;

			Add (_chordsFilter);
		}

		/// <summary>
		/// Handles the value changed event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void ValueChangedHandler(object sender, EventArgs e)
		{
			// Picking the current mode again skips both saving and the refresh.
			var mode = RuntimeStringDictionary.CHORDS_FILTER_MODES [Convert.ToInt32 (_chordsFilter.SelectedSegment)];
			if (mode != _filterMode) {
				_filterMode = mode;

				// The settings are saved before the refresh callback runs.
				MainServices.mainServices.Settings.ChordsFilterMode = (int)_filterMode;
				MainServices.mainServices.Settings.Save ();
							
				this._refreshNeeded.Invoke ();
			}
		}

		/// <summary>
		/// Rearrange views we contain.
		/// </summary>
		public override void LayoutSubviews ()
		{
			var bounds = Bounds;
			// A view 320 points wide gets a control 290 points wide at x = 15, as tall as the
			// view.
			_chordsFilter.Frame = new CGRect (15.0f, 0.0f, bounds.Width - 30.0f, bounds.Height);

			base.LayoutSubviews ();
		}

		protected override void Dispose (bool disposing)
		{
			// The control is held in a local so the field can be cleared before the control is
			// disposed.
			var control = _chordsFilter;
			_refreshNeeded = null;
			_chordsFilter = null;

			if (control != null)
				control.Dispose ();

			base.Dispose (disposing);
		}
	}
}
