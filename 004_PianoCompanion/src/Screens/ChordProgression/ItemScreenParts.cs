using Foundation;
using UIKit;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Screens.ChordProgression
{
	// What the editor names of the item screen until TrackItemInfo.cs and ChordSuggester.cs join the build; they take these over.
	public sealed partial class TrackItemInfo : BaseUIViewController
	{
		public Track CurrentTrack { set; private get; }
		public TrackItem TrackItem { private get; set; }
	}

	public sealed partial class ChordSuggester : BaseUICollectionView
	{
		public sealed partial class UICollectionViewCellEx : UICollectionViewCell
		{
			public static readonly NSString CHORD_SUGGESTER_CELL = new NSString ("ChordSuggesterCell");
		}

		public Chord GetChordForPath (NSIndexPath path) => null;
	}
}
