/*
 * Declares a slider that can show text in its thumb, with options for thumb size, a border, the
 * text and its font size, and an event raised when touches end. SetSliderText and the private
 * UpdateSlider are the points where the thumb content changes.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls
{
	/// <summary>
	/// An UISlider with some text sent as parameter in the Thumb.
	/// </summary>
	public sealed class UISliderEx : UISlider
	{
		#region Private properties
				
		/// <summary>
		/// Colours for the thumb's tint, border and text.
		/// </summary>
		private UIColor emsTintColor;
		private UIColor emsBorderColor;
		private UIColor emsTextColor;

		private float _thumbSize;
		private float _fontSize;
		private bool _withBorder;
		private bool _withText;
		private string _text;
		#endregion

		#region Events
		
		/// <summary>
		/// Occurs when touches did ended.
		/// </summary>
		public event EventHandler TouchesDidEnded;
		
		#endregion
		
		#region Constructors

		/// <summary>
		/// Only thumbSize is required. Without the other arguments there is no border, no text, and
		/// a 7.5-point font.
		/// </summary>
		public UISliderEx(float thumbSize, bool withBorder = false, bool withText = false, string text = null, float fontSize = 7.5f) {}
		#endregion

		#region Public methods
				
		/// <summary>
		/// Sets the slider text.
		/// </summary>
		/// <param name="text">Text.</param>
		public void SetSliderText(string text) {}
		#endregion
		
		#region Private
		
		/// <summary>
		/// Updates the slider.
		/// </summary>
		private void UpdateSlider() {}
		#endregion
		
		#region Overrides

		/// <summary>
		/// Touches the ended.
		/// </summary>
		/// <param name="touches">Touches.</param>
		/// <param name="evt">Evt.</param>
		public override void TouchesEnded (NSSet touches, UIEvent evt) {}

		/// <summary>
		/// Releases all resource used by this View instance.
		/// </summary>
		/// <param name="disposing">If true, managed resources should be disposed too.</param>
		protected sealed override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}
		#endregion
	}
}
