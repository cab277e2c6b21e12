using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Screens.ChordProgression
{
	public sealed partial class ChordProgression
	{
		PlayPanel _playPanel;

		/// <summary>The editor's song tools: save the track, open a saved one, and play it on the play panel.</summary>
		void AddSongTools()
		{
			AddTool("Save", () => ShowSongs(true));
			AddTool("Open", () => ShowSongs(false));
			View.AddSubview(_playPanel = new PlayPanel());
			_playPanel.Update(TrackManager.Track);
			Zendelix.Services.Container.Instance.Get<Player>().TrackItemChanged += TrackItemChanged;
		}

		void ShowSongs(bool saveMode)
		{
			Show(new LoadProgressionDialog(saveMode), dialog => dialog.SongSelected += song => {
				_playPanel.StopPlayer();
				TrackManager.Track = SongService.Copy(song.Tracks[0]);
				_playPanel.Update(TrackManager.Track);
				Done();
			});
		}

		// The item playing is the track's position and the list's selection.
		void TrackItemChanged(object sender, TrackItemChangedEventArgs e)
		{
			TrackManager.Track.MoveTo(e.Position);
			_list.SafeSelectRow(e.Position);
		}

		// Leaving the editor (or opening one of its dialogs) stops the track.
		public override void ViewWillDisappear(bool animated)
		{
			base.ViewWillDisappear(animated);
			_playPanel?.StopPlayer();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && _playPanel != null)
				Zendelix.Services.Container.Instance.Get<Player>().TrackItemChanged -= TrackItemChanged;
			base.Dispose(disposing);
		}
	}
}
