namespace PianoCompanion.Engine.Sequencer
{
    public enum TrackItemType
    {
        Silence,

        Chord,

        Formula,

        PLAY
    }

    public enum PlayMode
    {
        Default,

        Arpeggio,

        Play,
    }
}
