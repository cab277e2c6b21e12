using UIKit;
using PianoCompanion.Engine.Mt;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;
using PianoCompanion.Engine.Data.Interfaces;
using Zendelix.Services;
using System;

namespace PianoCompanion.Screens
{
	public sealed class ChordsSplitView : BaseSplitViewController, IChordsList
	{
	    public ChordInfo DetailsViewController {
		  set {
			RightViewController = value;
			value.Delegate = LeftViewController as ISplitViewControllerDelegate;
			SplitController.Delegate = value as ISplitViewControllerDelegate;
			SplitController.DidMoveSplitToPositionHandler = DidMoveSplitToPosition;
		  }
	    }

		public ChordsSplitView(bool isPhone, bool infrastructure = false)
		{}

        public Semitone RootNote { set { } }
        public Chord AutoSelectedChord { set { } }
        public bool SelectMode { set { } }
        public event EventHandler<ChordChangedEventAgrs> ChordChanged;
        public void OnChordChanged()
        {
			var handler = this.ChordChanged;
			var chord = this.SelectedChord;
			if (handler != null && chord != null)
			{
				handler(this, new ChordChangedEventAgrs(chord));
			}
        }

        public Chord SelectedChord { get { return null; } }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
