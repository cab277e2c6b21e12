/*
 * View that shows a scale's name and notes with a chevron button and a border line, and keeps the
 * Action given to its constructor for taps. Show has one overload for a Scale and one for a
 * sequencer Track; the scale service and localization are held in fields.
 */
using System;
using System.Runtime.CompilerServices;

using CoreGraphics;
using UIKit;
using Foundation;
using ObjCRuntime;

using PianoCompanion.Controls;

using Zendelix;
using Zendelix.Services;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Sequencer;

namespace PianoCompanion
{
	public sealed class CurrentScaleView : UIView {

		// INITIALIZERS

		[MethodImpl (MethodImplOptions.NoInlining)]
		public CurrentScaleView (Action tapped)
		{
		}


		// EVENTS

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void chevron_TouchUpInside (object sender, EventArgs e)
		{
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void TouchesEnded(NSSet touches, UIEvent evt)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void LayoutSubviews()
		{
		}


		// METHODS

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Show (Scale scale)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Show ( Track track)
		{
		}


		[MethodImpl (MethodImplOptions.NoInlining)]
		protected sealed override void Dispose (bool disposing)
		{
		}


		// PRIVATE

		private UILabel _scaleName;
		private UILabel _scaleNotes;
		private UIButton _chevron;
		private UIView _border;

		/// <summary>
		/// Callback supplied to the constructor; the view holds a strong reference to it.
		/// </summary>
		private Action _tapped;
		private Engine.Services.ScaleService _scaleService;
		private ILocalization _localization;
	}
}
