/*
 * Hosts chord details in a split view. Assigning DetailsViewController puts a ChordInfo on the
 * right and links it, the left controller and this split controller as each other's delegates.
 * ChordChanged is raised through OnChordChanged, which passes the SelectedChord only when both a
 * handler and a chord are present. ViewDidLoad adds the views of the middle panel's ChordChooser
 * list as subviews.
 */
using UIKit;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;
using Zendelix.Services;
using System;
using System.Collections.Generic;
using MTSplitViewLib;

namespace PianoCompanion.Screens
{
	public sealed class ChordsSplitView : BaseSplitViewController, IChordsList, IChordInfoContainer
	{
	    /// <summary>
	    /// Set LeftViewController before this, because the as-cast of a missing or non-delegate
	    /// left controller gives ChordInfo a null delegate. The split delegate is the ChordInfo
	    /// itself when it implements ISplitViewControllerDelegate.
	    /// </summary>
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
        public bool InSplitViewController { get { return true; } }
        public PianoCompanion.Controls.ChordChooser ChordChooser { get; set; }
        public PianoCompanion.Controls.VCPiano PianoViewController { set { } }
        public PianoCompanion.Controls.ChordsFilter FilterControl { set { } }
        public int ControlsRows { set { } }
        /// <summary>The middle panel: the views it lists (the filter, the keyboard and the list), laid out at the left of the details.</summary>
        public PanelNavController MiddlePanelNavController { get; } = new PanelNavController();
        public sealed class PanelNavController
        {
            public List<PianoCompanion.Controls.ChordChooser> BaseViewList { get; } = new List<PianoCompanion.Controls.ChordChooser>();
        }

        /// <summary>
        /// Panels are added in list order, so a later ChordChooser's view sits above earlier ones;
        /// an empty list adds nothing.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            foreach (var panel in MiddlePanelNavController.BaseViewList)
                View.AddSubview(panel.View);
        }

        public Chord Chord { get; set; }
        public Library Library { get; set; }
        public LibraryItem LibraryItem { get; set; }
        public void UpdateLibraries(Library library) { Library = library; }
        public void UpdateChord(Chord chord) { Chord = chord; }
        public void ReloadLayoutConstraints() { }
        /// <summary>
        /// Returns this controller, so the delegate and handler assignments in
        /// DetailsViewController act on this split view.
        /// </summary>
        BaseSplitViewController SplitController { get { return this; } }
        void DidMoveSplitToPosition(MTSplitViewController controller, float position) { }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
