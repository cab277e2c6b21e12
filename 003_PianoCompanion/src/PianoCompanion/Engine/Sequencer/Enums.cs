namespace PianoCompanion.Engine.Sequencer
{
    public enum TrackItemType
    {
        Silence,

        Chord,

        Formula
    }

    public enum PlayMode
    {
        Default,

        Arpeggio,
    }
}
