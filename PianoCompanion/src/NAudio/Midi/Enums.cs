using System;

namespace NAudio.Midi
{
    /// <summary>
    /// MIDI Commmand Codes
    /// </summary>
    public enum MidiCommandCode : byte
    {
        /// <summary>
        /// Note Off
        /// </summary>
        NoteOff = 0x80,
        /// <summary>
        /// Note On
        /// </summary>
        NoteOn = 0x90,
        /// <summary>
        /// Key After-touch
        /// </summary>
        KeyAfterTouch = 0xA0,
        /// <summary>
        /// Control change
        /// </summary>
        ControlChange = 0xB0,
        /// <summary>
        /// Patch change
        /// </summary>
        PatchChange = 0xC0,
        /// <summary>
        /// Channel after-touch
        /// </summary>
        ChannelAfterTouch = 0xD0,
        /// <summary>
        /// Pitch wheel change
        /// </summary>
        PitchWheelChange = 0xE0,
        /// <summary>
        /// Sysex communication
        /// </summary>
        Sysex = 0xF0,
        /// <summary>
        /// End of sysex (EOX)
        /// </summary>
        Eox = 0xF7,
        /// <summary>
        /// Timing clock
        /// </summary>
        TimingClock = 0xF8,
        /// <summary>
        /// Start sequence
        /// </summary>
        StartSequence = 0xFA,
        /// <summary>
        /// Continue sequence
        /// </summary>
        ContinueSequence = 0xFB,
        /// <summary>
        /// Stop sequence
        /// </summary>
        StopSequence = 0xFC,
        /// <summary>
        /// Auto-Sensing
        /// </summary>
        AutoSensing = 0xFE,
        /// <summary>
        /// Meta-event
        /// </summary>
        MetaEvent = 0xFF,
    }

    /// <summary>
    /// MetaEvent Type
    /// </summary>
    public enum MetaEventType : byte
    {
        TrackSequenceNumber = 0x00,
        TextEvent = 0x01,
        Copyright = 0x02,
        SequenceTrackName = 0x03,
        TrackInstrumentName = 0x04,
        Lyric = 0x05,
        Marker = 0x06,
        CuePoint = 0x07,
        ProgramName = 0x08,
        DeviceName = 0x09,
        MidiChannel = 0x20,
        MidiPort = 0x21,
        /// <summary>End track</summary>
        EndTrack = 0x2F,
        /// <summary>Set tempo</summary>
        SetTempo = 0x51,
        SmpteOffset = 0x54,
        TimeSignature = 0x58,
        KeySignature = 0x59,
        SequencerSpecific = 0x7F,
    }
}
