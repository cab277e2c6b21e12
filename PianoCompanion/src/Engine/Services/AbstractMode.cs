/*
 * Base for modes that hold seven chord slots. Subclasses fill the slots through Major, Minor and
 * Diminished, and each of these builds a triad with the shared ChordService.
 */
using System.Collections.Generic;

namespace PianoCompanion.Engine.Services
{
    public abstract class AbstractMode
    {
        private readonly ChordService _chordService;
		/// <summary>
		/// Slots are indexed 0 to 6; any other index passed to the helpers throws
		/// IndexOutOfRangeException.
		/// </summary>
		private readonly ChordDescriptor[] _chords = new ChordDescriptor[7];

        public AbstractMode(ChordService chordService)
        {
            _chordService = chordService;
        }

		/// <summary>
		/// Pairs a chord with an offset; every helper here sets the offset to 0.
		/// </summary>
		public struct ChordDescriptor
		{
			public Chord Chord;
			public int Offset;
		}

        protected void Major(int index, Note note)
        {
            _chords[index] = new ChordDescriptor {
            	Chord = _chordService.CreateMajor(note),
            	Offset = 0,
            };
            
        }
        protected void Minor(int index, Note note)
        {
            _chords[index] = new ChordDescriptor {
            	Chord = _chordService.CreateMinor(note),
            	Offset = 0,
            };
        }
        protected void Diminished(int index, Note note)
        {
			_chords[index] = new ChordDescriptor {
            	Chord = _chordService.CreateDiminished(note),
            	Offset = 0,
            };
        }
    }
}
