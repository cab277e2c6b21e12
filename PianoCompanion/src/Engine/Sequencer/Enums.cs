using System;

namespace PianoCompanion.Engine.Sequencer
{
    public enum TrackItemType
    {
        Silence,

        Chord,

        Formula,

        PLAY,

        Scale = 4
    }

    /// <summary>How the item's chord is spelled: as written, with sharps, or with flats.</summary>
    public enum ChordAccidentalChangeEnum
    {
        Default,

        Sharp,

        Flat
    }

    public static class ChordAccidentalChangeExtensions
    {
        public static string ToText(this ChordAccidentalChangeEnum change)
        {
            return change == ChordAccidentalChangeEnum.Sharp ? "♯" : change == ChordAccidentalChangeEnum.Flat ? "♭" : "As written";
        }

        static readonly string[] flats = { "D♭", "E♭", "G♭", "A♭", "B♭" }, sharps = { "C♯", "D♯", "F♯", "G♯", "A♯" };

        /// <summary>The chord name with a black-key root spelled as the change says (B♭ as A♯ with sharps, F♯ as G♭ with flats).</summary>
        public static string Spell(this ChordAccidentalChangeEnum change, string name)
        {
            var from = change == ChordAccidentalChangeEnum.Sharp ? flats : sharps;
            var to = change == ChordAccidentalChangeEnum.Sharp ? sharps : flats;
            int i = name.Length < 2 || change == ChordAccidentalChangeEnum.Default ? -1 : Array.IndexOf(from, name.Substring(0, 2));
            return i < 0 ? name : to[i] + name.Substring(2);
        }
    }

    public enum PlayMode
    {
        Default,

        Arpeggio,

        Play,
    }
}
