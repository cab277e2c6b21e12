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
    }

    public enum PlayMode
    {
        Default,

        Arpeggio,

        Play,
    }
}
