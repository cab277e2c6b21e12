/*
 * Declares a segmented control with a settable Action<int> told of each segment chosen.
 */
using System;
using CoreGraphics;
using UIKit;
using Foundation;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Controls
{
	/// <summary>
	/// An UISegmentedControl with specific Actions for each segment (not the dynamic stuff from the parent control)
	/// </summary>
	public sealed class UISegmentedControlEx : UISegmentedControl
	{
		#region Properties
				
		private Action<int> _IndexSelected;

		/// <summary>
		/// Write-only. Assigning replaces any earlier action instead of adding to it as an event
		/// would, and callers cannot read it back.
		/// </summary>
		public Action<int> IndexSelected {
			set { _IndexSelected = value; }
		}
		#endregion
		#region Constructors
        
		public UISegmentedControlEx() { InitView(); }
		
		public UISegmentedControlEx(CGRect frameRect) : base(frameRect) { InitView(); }
			
		/// <summary>A chosen segment is told to IndexSelected.</summary>
		protected void InitView() { ValueChanged += (sender, e) => _IndexSelected?.Invoke((int)SelectedSegment); }
        #endregion
		
		#region Event handling
        
		/// <summary>
		/// Touches the ended.
		/// </summary>
		/// <param name="touches">Touches.</param>
		/// <param name="evt">Evt.</param>
		public override void TouchesEnded (NSSet touches, UIEvent evt) { base.TouchesEnded (touches, evt); }


		#endregion
        
		#region Overrides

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
