/*
 * A track item describes one chord step: a chord, an interval formula, an octave, a duration and a
 * repeat count. It also holds a type that starts as PLAY, selection and dirty flags, and a
 * StateChanged event. Its values can only be set from outside, never read back.
 */
using System;
using Zendelix.Services;
using Zendelix.Engine;
using Zendelix.Util;

namespace PianoCompanion.Engine.Sequencer
{
    public sealed class TrackItem
    {
        public event EventHandler<EventArgs> StateChanged;

        private bool _isDirty;
        public bool IsDirty { set { _isDirty = value; } }

        private int[] _formula;
        public int[] Formula { set { _formula = value; } }

        private TrackItemType _type = TrackItemType.PLAY;
        public TrackItemType Type { set { _type = value; } }

        private TrackItemChord _chord;
        public TrackItemChord Chord { get { return _chord; } set { _chord = value; } }

        /// <summary>
        /// The field starts at 0, while the chord constructor's octave parameter defaults to 4.
        /// </summary>
        private int _octave = 0;
        public int Octave { set { _octave = value; } }

        private int _duration = 1;
        public int Duration { set { _duration = value; } }

        private int _repeats = 1;
        public int Repeats { set { _repeats = value; } }

        private bool _isSelected = false;
        public bool IsSelected { set { _isSelected = value; } }

        public TrackItem() { }

        public TrackItem(TrackItemChord chord, int octave = 4, int duration = 1, int repeats = 1)
        {
            _chord = chord;
            _octave = octave;
            _duration = duration;
            _repeats = repeats;
        }

        public void Reset() { }

        public void Dispose() { }
    }
}
