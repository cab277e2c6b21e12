/*
 * A track item describes one chord step: a chord, an interval formula, an octave, a duration and a
 * repeat count. It also holds a type that starts as PLAY, selection and dirty flags, and a
 * StateChanged event; its scale, note count and accidental are what the item screen edits.
 */
using System;
using System.Linq;
using Zendelix.Services;
using Zendelix.Engine;
using Zendelix.Util;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Engine.Sequencer
{
    public class TrackItem
    {
        public event EventHandler<EventArgs> StateChanged;
        public event EventHandler<PianoCompanion.Screens.ScaleChangedEventAgrs> TrackItemTypeChanged;

        private bool _isDirty;
        /// <summary>Changed since a song kept it: its chord, scale, accidental, length or count.</summary>
        public bool IsDirty { get { return _isDirty; } set { _isDirty = value; } }

        private int[] _formula;
        public int[] Formula { set { _formula = value; } }

        private TrackItemType _type = TrackItemType.PLAY;
        public TrackItemType Type { get { return _type; } set { _type = value; } }

        private TrackItemChord _chord;
        private TrackItemChord _written;
        /// <summary>The item's chord; a chord set is spelled as the item's accidental says, else as it is written.</summary>
        public TrackItemChord Chord { get { return _chord; } set { _written = value; _chord = value?.Chord == null ? value : Spelled(value.Chord); _isDirty = true; StateChanged?.Invoke(this, EventArgs.Empty); } }

        public TrackItemChord Item { get { return _chord; } }

        /// <summary>The item's chord as written, before its accidental spells it.</summary>
        internal TrackItemChord Written { get { return _written ?? _chord; } }

        private Scale _scale;
        /// <summary>The scale the item is read in (its staff); setting it tells TrackItemTypeChanged.</summary>
        public Scale Scale { get { return _scale; } set { _scale = value; _isDirty = true; TrackItemTypeChanged?.Invoke(this, new PianoCompanion.Screens.ScaleChangedEventAgrs(value)); } }

        public Measure Measure { get; private set; } = new Measure();

        private ChordAccidentalChangeEnum _accidental;
        /// <summary>How the chord is spelled; setting it re-spells the chord's name and notes.</summary>
        public ChordAccidentalChangeEnum ChordAccidentalChange { get { return _accidental; } set { _accidental = value; Chord = _written ?? _chord; } }

        /// <summary>A chord of the item's own like the given one, its root spelled as the accidental says (as written by default).</summary>
        private TrackItemChord Spelled(Chord chord)
        {
            var own = chord.Transformed(chord.Root, default(ChordService.Alts));
            own = own.SpelledOn(_accidental.Spell(own.RootNoteName));
            return new TrackItemChord(own) { Name = _accidental.Spell(own.Name) };
        }

        /// <summary>
        /// The field starts at 0, while the chord constructor's octave parameter defaults to 4.
        /// </summary>
        private int _octave = 0;
        public int Octave { get { return _octave; } set { _octave = value; } }

        private int _duration = 1;
        public int Duration { get { return _duration; } set { _duration = value; } }

        private int _repeats = 1;
        public int Repeats { get { return _repeats; } set { _repeats = value; } }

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

        /// <summary>A copy with a chord and a measure of its own, that nothing listens to yet.</summary>
        public TrackItem Clone()
        {
            var copy = (TrackItem)MemberwiseClone();
            copy.StateChanged = null;
            copy.TrackItemTypeChanged = null;
            copy.Measure = new Measure { NoteCount = Measure.NoteCount };
            copy._chord = _chord?.Chord == null ? _chord : Spelled(_chord.Chord);
            return copy;
        }

        public void Reset() { }

        public void Dispose() { }
    }

    /// <summary>The note value the item is struck in, as how many of it fill a measure (8: eighths, 4: quarters, 1: a whole note).</summary>
    public sealed class Measure
    {
        public int NoteCount { get; set; } = 4;
    }

    /// <summary>An item that plays a scale instead of a chord (chosen in ChooseScaleDialog).</summary>
    public sealed class TrackItemScale : TrackItem
    {
        /// <summary>The scale played; the item's chord holds its notes and is named after it.</summary>
        public new Scale Scale
        {
            get { return base.Scale; }
            set
            {
                base.Scale = value;
                int root = (int)value.Root;
                var chord = new Chord(value.ToString(), "", value.PitchClasses.Select(p => (p - root + 12) % 12).ToArray(), ChordGroup.Other).Transformed(root, default(ChordService.Alts));
                chord.setShortName(value.ToString());
                Chord = new TrackItemChord(chord);
            }
        }

        public TrackItemType TrackItemType { get { return Type; } }

        public int[] NoteItems { get; set; }

        public bool Reverse { get; set; }
    }
}
