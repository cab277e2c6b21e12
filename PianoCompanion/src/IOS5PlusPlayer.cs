/*
 * Implements the player on top of the Sequencer. Single notes go straight to the sampler, while
 * chords are struck together and released after one second. Tracks are handed to the sequencer
 * along with their tempo. The last track and tempo are kept so that, when the sequencer raises
 * TrackEnded, the track restarts if Loop is set and the stopped event is raised otherwise.
 */
using System;
using Zendelix.Engine;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Sequencer;
using UIKit;
using Foundation;
using Zendelix.Services;
using PianoCompanion.Engine;
using PianoCompanion.Helper;

namespace PianoCompanion
{
    public sealed class IOS5PlusPlayer : Player
    {
        private Sequencer sequencer;
        private Track _track;
        private MidiKeyboardService _midiKeyboardService;
        private object _syncObject;
        private double _tempo;

        public MidiKeyboardService MidiKeyboardService
        {
            set
            {
                _midiKeyboardService = value;
            }
        }
        public Engine.Services.Settings Settings
        {
            set
            {
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IOS5PlusPlayer(MidiKeyboardService keyboardService, Engine.Services.Settings settings) {
            _midiKeyboardService = keyboardService;
            _syncObject = new object();
            // The sequencer gets this player so it can look up the notes of each item and report
            // item changes.
            sequencer = new Sequencer(this);
            // Builds the audio graph before any note can sound.
            sequencer.InitSession();
            sequencer.TrackEnded += TrackEndedHandler;
        }

        public sealed override void NoteOn(int noteId, int volume)
        {
            sequencer.NoteOn(noteId, volume);
        }

        public sealed override void NoteOff(int noteId)
        {
            sequencer.NoteOff(noteId);
        }
        public sealed override void PlayArpeggio(int[] chordNotes, int? samePitch = null, int arpeggioSpan = 4)
        {
        }

        /// <summary>Sounds the notes (MIDI note numbers) together, and releases them a second later.</summary>
        public sealed override async void PlayChordForFormula(int[] formula, int arpeggioSpan = 4)
        {
            OnPlaying(EventArgs.Empty);
            foreach (var note in formula)
                NoteOn(note, 100);
            // The await yields for one second before the notes are released; async void means
            // callers cannot wait for the release.
            await System.Threading.Tasks.Task.Delay(1000);
            foreach (var note in formula)
                NoteOff(note);
            OnStopped(EventArgs.Empty);
        }

        public sealed override void PlayTrack(Track track, double tempoBPM)
        {
            // Stored before playing so TrackEndedHandler can replay the same track at the same
            // tempo.
            _track = track;
            _tempo = tempoBPM;
            Play(track, tempoBPM);
        }
        public sealed override void SetInstrument(byte instrumentId)
        {
            sequencer.SetInstrument(instrumentId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Play(Track track, double tempoBPM) {
            // A null track, null items or an empty item list returns without raising Playing.
            if (track?.Items == null || track.Items.Count == 0)
                return;
            sequencer.PlayTrack(track, tempoBPM);
            OnPlaying(EventArgs.Empty);
        }
        public sealed override void Stop()
        {
            // Read before Stop because Stop clears the sequencer's music player, which makes
            // IsPlaying false; Stopped is raised only if something was playing.
            bool wasPlaying = sequencer.IsPlaying;
            sequencer.Stop();
            if (wasPlaying)
                OnStopped(EventArgs.Empty);
        }

        public sealed override void Init()
        {
            sequencer.InitSession();
        }

        public sealed override void StopEngine()
        {
            sequencer.StopEngine();
        }

        private void TrackEndedHandler(object sender, EventArgs e)
        {
            // Looping replays the stored track through Play, which raises Playing again.
            if (Loop)
                Play(_track, _tempo);
            else
                OnStopped(EventArgs.Empty);
        }
    }
}
