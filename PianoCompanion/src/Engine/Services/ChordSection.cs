/*
 * Holds a titled list of chords and a chord group. The group can be set but not read back, and the
 * chord list is set only by the constructor.
 */
using System.Collections.Generic;

namespace PianoCompanion.Engine.Services
{
    public sealed class ChordSection
    {
        ChordGroup _chordGroup;
        List<Chord> _chords;
        public ChordSection(ChordGroup chordGroup, List<Chord> chords)
        {
            _chordGroup = chordGroup;
            Chords = chords;
        }

        public ChordGroup ChordGroup { set { _chordGroup = value; } }
			
        public List<Chord> Chords { get { return _chords; } private set { _chords = value; } }

        public string Title { get; set; }
    }
}
