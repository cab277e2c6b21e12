/*
 * Defines a label type that exposes a Touched event and its own touch overrides. It also defines a
 * chord preview view that holds two such labels, for a chord title and its notes, plus a plain
 * label as a placeholder. Callers feed the preview through SetScale and SetChord, and UIKit
 * positions its parts through LayoutSubviews.
 */
using System;
using UIKit;
using CoreGraphics;
using Foundation;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using Zendelix.Services;

namespace PianoCompanion.Controls
{
	/// <summary>
	/// A label with event support.
	/// </summary>
	public sealed class UILabelEx : UILabel
	{
		#region Private properties
				
		private bool _touchMoved = false;
		#endregion
		
		#region Public events
		
		/// <summary>
		/// Occurs when touched.
		/// </summary>
		public event EventHandler Touched;
		
		#endregion

		#region Constructors

		/// <summary>
		/// UILabel has user interaction off by default, so this label receives touches only once
		/// UserInteractionEnabled is set.
		/// </summary>
		public UILabelEx() {}
		
		public UILabelEx(CGRect frameRect) : base(frameRect) {}
		
		protected void InitView() {}

		#endregion

		#region Public methods

		/// <summary>
		/// Sets the paddings.
		/// </summary>
		/// <param name="top">The top.</param>
		/// <param name="right">The right.</param>
		/// <param name="bottom">The bottom.</param>
		/// <param name="left">The left.</param>
		public void SetPaddings(float top, float right, float bottom, float left) {}
		
		#endregion

		#region Public overrides

		/// <summary>
		/// Draws the text.
		/// </summary>
		/// <param name="rect">Rectangle.</param>
        	public override void DrawText(CGRect rect) {}

		/// <summary>
        	/// Starts the tracking of a sequence of touches on a view.
        	/// </summary>
        	/// <param name="touches">The touches.</param>
        	/// <param name="evt">The evt.</param>
        	public override void TouchesBegan (NSSet touches, UIEvent evt) {}

        	/// <summary>
        	/// Track a sequence of touches on a view.
        	/// </summary>
        	/// <param name="touches">The touches.</param>
        	/// <param name="evt">The evt.</param>
		public override void TouchesMoved (NSSet touches, UIEvent evt) {}

        	/// <summary>
        	/// Notifies a view that a sequence of touches has ended.
        	/// </summary>
        	/// <param name="touches">The touches.</param>
        	/// <param name="evt">The evt.</param>
		public override void TouchesEnded (NSSet touches, UIEvent evt) {}
		
		/// <summary>
		/// Touches the rest.
		/// </summary>
		/// <param name="touches">Touches.</param>
		/// <param name="evt">Evt.</param>
        	public override void TouchesCancelled (NSSet touches, UIEvent evt) {}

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

	/// <summary>
	/// Displays the Chord Name / Title and the chord notes.
	/// </summary>
	public sealed class ChordPreview : UIView
	{
		#region Private properties
		
		/// <summary>
		/// The title and notes are UILabelEx so that they can raise Touched; the placeholder is a
		/// plain UILabel with no such event.
		/// </summary>
		private UILabelEx _title;
		private UILabelEx _notes;
		private UILabel _placeholder;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PianoCompanion.Controls.ChordPreview"/> class.
		/// </summary>
		public ChordPreview () {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PianoCompanion.Controls.ChordPreview"/> class.
		/// </summary>
		/// <param name="frameRect">Frame rect.</param>
		public ChordPreview(CGRect frameRect) : base(frameRect) {}
		
		protected void InitView() {}
		
		#endregion
		

		#region Public methods

		/// <summary>
		/// Rearrange views we contain.
		/// </summary>
		public override void LayoutSubviews() {}
		
		/// <summary>
		/// Sets the scale.
		/// </summary>
		/// <param name="scale">Scale.</param>
		public void SetScale(Scale scale) {}
				
		/// <summary>
		/// Sets the chord.
		/// </summary>
		/// <param name="chord">Chord.</param>
		public void SetChord(Chord chord) {}
		#endregion
	}
}
