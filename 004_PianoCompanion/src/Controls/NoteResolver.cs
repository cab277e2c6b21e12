namespace PianoCompanion.Controls
{
    /// <summary>Spells a note for the staff: letter, octave digit, then the accidental if any ("C4", "E4b", "F4#").</summary>
    public static class NoteResolver
    {
        static readonly string[] SHARPS = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
        static readonly string[] FLATS = { "C", "Db", "D", "Eb", "E", "F", "Gb", "G", "Ab", "A", "Bb", "B" };

        /// <param name="note">Semitones above C4 (negative below).</param>
        /// <param name="lowDifferentiate">Notes below C4 are written an octave lower (bass register).</param>
        /// <param name="flat">Spell black keys as flats instead of sharps.</param>
        /// <param name="size">Size of the note on the page; the spelling does not depend on it.</param>
        /// <param name="treble">Written on the treble staff: never shifted down.</param>
        public static string ResolveNote(int note, bool lowDifferentiate, bool flat, int size, bool treble = false)
        {
            int pitch = ((note % 12) + 12) % 12;
            int octave = 4 + (note - pitch) / 12;
            if (lowDifferentiate && !treble && note < 0) octave--;
            string name = (flat ? FLATS : SHARPS)[pitch];
            return name.Substring(0, 1) + octave + name.Substring(1);
        }
    }
}
