using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Screens.ChordProgression;

namespace PianoCompanion
{
	/// <summary>The current progression: one track, shared by the editor and its dialogs; a loaded song replaces it.</summary>
	public static class TrackManager
	{
		public static Track Track {
			get { return Track.Instance; }
			set {
				Track.Instance = value;
				MainController.Instance.ChordProgression?.Refresh ();
			}
		}
	}

	/// <summary>What the progression screens ask of the app: the editor shown, its sizes, and the current track.</summary>
	public sealed class MainController
	{
		public static MainController Instance { get; } = new MainController ();

		public MainController ApplicationRootElement => this;

		public ChordProgression ChordProgression { get; set; }

		public nfloat PanelWidth => 0;

		public nfloat CollectionHeight => 120;

		// The track of the chosen pattern is the current track.
		public MainController Patterns => this;

		public MainController SelectedElement => this;

		public Track Track => TrackManager.Track;
	}
}
