using System;
using Zendelix.Engine;
using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Sequencer;
using UIKit;
using Foundation;
using Zendelix.Services;
using Zendelix.iOS.Helper.Extensions;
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

        public MidiKeyboardService MidiKeyboardService
        {
            set
            {
                _midiKeyboardService = value;
            }
        }
        public Settings Settings
        {
            set
            {
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IOS5PlusPlayer(MidiKeyboardService keyboardService, Settings settings) {
        }

        public sealed override void NoteOn(int noteId, int volume)
        {
        }

        public sealed override void NoteOff(int noteId)
        {
        }
        public sealed override void PlayArpeggio(int[] chordNotes, int? samePitch = null, int arpeggioSpan = 4)
        {
        }

        public sealed override void PlayChordForFormula(int[] formula, int arpeggioSpan = 4)
        {
        }

        public sealed override void PlayTrack(Track track, double tempoBPM)
        {
        }
        public sealed override void SetInstrument(byte instrumentId)
        {
            sequencer.SetInstrument(instrumentId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Play(Track track, double tempoBPM) {
        }
        public sealed override void Stop()
        {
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
        }
    }
}
