/*
 * Provides two split-view controllers for scales. ScaleChordsSplitView keeps a chord, a library
 * and a library item (non-null by default) next to a right-side details controller.
 * ScalesSplitView shows a ScaleInfo on the right and forwards select mode, the selected scale and
 * change events to an attached Scales screen.
 */
using UIKit;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using System;
using Zendelix.Engine;
using Foundation;

namespace PianoCompanion.Screens
{
	public sealed class ScaleChordsSplitView : BaseSplitViewController, IChordInfoContainer
	{
		public UIViewController DetailsViewController{
			set { 
				RightViewController = value; 
			}
		}

		public ScaleChordsSplitView() : base()
		{
		}

		public Chord Chord { get; set; }
		public Library Library { get; set; }
		public LibraryItem LibraryItem { get; set; } = new LibraryItem(null, null);
		public void UpdateLibraries(Library library) { Library = library; }
		public void UpdateChord(Chord chord) { Chord = chord; }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}

	public sealed class ScalesSplitView : BaseSplitViewController, IScalesList, IDisposable
    {
        UIViewController reverseScales;
		Scales _scales;

		/// <summary>
		/// Set ReverseScales first; otherwise ScaleInfo receives a null delegate.
		/// </summary>
		public ScaleInfo DetailsViewController {
			set {
				RightViewController = value;
				value.Delegate = reverseScales;
			}
		}

		public UIViewController ReverseScales { 
			set {
				reverseScales = value;
			}
		}
		public Scales Scales 
		{ 
			set {
				_scales = value;
			}
		}

	    /// <summary>
	    /// Set DetailsViewController before this, because SetScale casts RightViewController to
	    /// ScaleInfo.
	    /// </summary>
	    public Scale AutoSelectedScale { set { this.SetScale(value); } }
        /// <summary>
        /// Without an attached Scales screen, select mode is dropped and SelectedScale is null, so
        /// OnScaleChanged raises nothing. When it does raise, the sender is the Scales screen.
        /// </summary>
        public bool SelectMode { set { if (this._scales != null) this._scales.SelectMode = value; } }
        public Scale SelectedScale { get { return this._scales != null ? this._scales.SelectedScale : null; } }
        public event EventHandler<ScaleChangedEventAgrs> ScaleChanged;
        public void OnScaleChanged (EventArgs e)
        {
            var handler = this.ScaleChanged;
            var scale = this.SelectedScale;
            if (handler != null && scale != null)
            {
                handler(this._scales, new ScaleChangedEventAgrs(scale));
            }
        }

        public ScalesSplitView(bool isPhone, bool infrastructure = false)
		{
		}

		/// <summary>Shows the scale's details on the right.</summary>
		void SetScale(Scale scale)
		{
			((ScaleInfo)RightViewController).Scale = scale;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
