/*
 * Control strip that plays a chord, a scale or a sequencer track through the Player resolved from
 * the container, and sets that player's octave, loop and arpeggio. The Update overloads store the
 * current source and its type and refresh the octave label. The segmented control routes Play,
 * Stop and the octave steps through PlayPanel_IndexSelected. _isPlaying records that a play was
 * started and is cleared by the player's Stopped event, so a new play first stops the old one.
 * Dispose stops playback and unsubscribes before dropping the player.
 */
using System;

using Foundation;
using UIKit;
using CoreGraphics;
using ObjCRuntime;

using Zendelix;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;

using PianoCompanion.Controls;
using PianoCompanion.Helper;




using System.Runtime.CompilerServices;

namespace PianoCompanion
{
	//
	// Play ScalePanel
	//

	public sealed class PlayPanel : UIView {
		//
		// DATA
		//

		public enum SourceType {
			Chord = 0,
			Scale = 1,
			Track = 2,
		}


		//
		// PROPERTIES
		//

		public bool Loop => _loopSwitch.On;

		public int OctaveMax { get; set; }

		public int OctaveMin { get; set; }

		public nfloat Octave { get; set; }

		public Action OctaveChanged { set { _octaveChanged = value; } }

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void NeedStopPlayer () => StopPlayer ();


		//
		// PLAY/SETUP/SWITCH
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void PlayPanel_IndexSelected (int selectedIndex)
		{
			// Clearing the selection lets the next tap on the same segment change the value and
			// fire ValueChanged again.
			_panel.SelectedSegment = -1;
			// Index 0 is Play and index 1 is Stop, which calls StartPlaying with stopOnly true.
			if (selectedIndex < 2) {
				StartPlaying (selectedIndex == 1);
				return;
			}
			// Steps one octave and clamps to OctaveMin..OctaveMax: from 4, index 2 gives 3; from
			// 6, index 3 gives min(7, 6) = 6. The cast to int drops any fraction first.
			Octave = (nfloat)Math.Min (Math.Max ((int)Octave + (selectedIndex == 2 ? -1 : 1), OctaveMin), OctaveMax);
			_player.Octave = (int)Octave;
			Update ();
			_octaveChanged?.Invoke ();
		}



		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Loop_Changed(object source, EventArgs e)
		{
			_player.Loop = Loop;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Arpegio_Changed(object source, EventArgs e)
		{
			_player.Arpeggio = _arpeggioSwitch.On;
		}


		//
		// LIFECYCLE
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		public PlayPanel()
		{
			_player = Zendelix.Services.Container.Instance.Get<Player> ();
			_player.Stopped += PlayerStopped;
			// Octave limits are 2 to 6; the starting octave and both switches copy the player's
			// current settings.
			OctaveMin = 2;
			OctaveMax = 6;
			Octave = _player.Octave;
			_octavelabel = new UILabel ();
			_panel = new UISegmentedControl ("Play", "Stop", "Octave −", "Octave +");
			_panel.ValueChanged += (sender, e) => PlayPanel_IndexSelected ((int)_panel.SelectedSegment);
			_loopLabel = new UILabel { Text = "Loop" };
			_loopSwitch = new UISwitch { On = _player.Loop };
			_loopSwitch.ValueChanged += Loop_Changed;
			_arpeggioLabel = new UILabel { Text = "Arpeggio" };
			_arpeggioSwitch = new UISwitch { On = _player.Arpeggio };
			_arpeggioSwitch.ValueChanged += Arpegio_Changed;
			AddSubviews (_octavelabel, _panel, _loopLabel, _loopSwitch, _arpeggioLabel, _arpeggioSwitch);
			Update ();
		}


		//
		// PLAYING
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void StartPlaying(bool stopOnly = false)
		{
			if (_isPlaying)
				_player.Stop ();
			_isPlaying = false;
			if (stopOnly)
				return;
			// A Track source reads _track.Tempo, so _track must be set; a null chord or scale is
			// skipped by ?. but _isPlaying is still set.
			if (_type == SourceType.Track)
				_player.PlayTrack (_track, _track.Tempo);
			else if (_type == SourceType.Chord)
				_chord?.PlayChordOnce ();
			else
				_scale?.PlayOnce ();
			_isPlaying = true;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void PlayerStopped (object sender, EventArgs e)
		{
			// Cleared when the player finishes so the next Play does not call Stop first.
			_isPlaying = false;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void StopPlayer()
		{
			StartPlaying (true);
		}


		//
		// UPDATE
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Update (Chord chord, Action lastTapped)
		{
			_chord = chord;
			_type = SourceType.Chord;
			Update ();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Update (Scale scale, Action lastTapped)
		{
			_scale = scale;
			_type = SourceType.Scale;
			Update ();
		}

		/// <summary>Plays the track at its tempo, in the panel's octave, with its loop and arpeggio.</summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Update (PianoCompanion.Engine.Sequencer.Track track)
		{
			_track = track;
			_type = SourceType.Track;
			Update ();
		}


		//
		// UPDATE
		//

		[MethodImpl (MethodImplOptions.NoInlining)]
		private void Update()
		{
			_octavelabel.Text = "Octave " + Octave;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public sealed override void LayoutSubviews()
		{
			// Six equal columns across the width: at 600 points each view gets 100 points and the
			// full height.
			nfloat w = Bounds.Width / 6;
			var views = new UIView[] { _octavelabel, _panel, _loopLabel, _loopSwitch, _arpeggioLabel, _arpeggioSwitch };
			for (int i = 0; i < views.Length; i++)
				views [i].Frame = new CGRect (i * w, 0, w, Bounds.Height);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		protected sealed override void Dispose(bool disposing)
		{
			// Nulling _player makes a second Dispose skip this block; unsubscribing keeps the
			// shared player from holding this panel.
			if (disposing && _player != null) {
				StopPlayer ();
				_player.Stopped -= PlayerStopped;
				_player = null;
			}
			base.Dispose (disposing);
		}


		//
		// PRIVATE
		//	

		private Player _player;

		private Chord _chord;
		private Scale _scale;
		private PianoCompanion.Engine.Sequencer.Track _track;
		private SourceType _type;

		private bool _isPlaying;
		private UILabel _octavelabel;
		private UILabel _loopLabel;
		private UILabel _arpeggioLabel;
		private UISwitch _loopSwitch;
		private UISwitch _arpeggioSwitch;

		private UISegmentedControl _panel;
		private Action _octaveChanged;
	}
}
