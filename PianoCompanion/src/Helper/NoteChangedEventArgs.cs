/*
 * Event data for a note going on or off: note number, MIDI code, velocity and state, plus an
 * optional chord; the parameterless constructor leaves the numbers at 0 and IsOn false, to be set
 * afterwards.
 */
using System;
namespace PianoCompanion.Helper
{
    public sealed class NoteChangedEventArgs: EventArgs
    {
        public NoteChangedEventArgs(int note, int midiCode, int velocity, bool isOn)
        {
            Note = note;
            MidiCode = midiCode;
            Velocity = velocity;
            IsOn = isOn;
        }

        public NoteChangedEventArgs()
        {
        }

        /// <summary>The chord chosen, for a chord list's selection.</summary>
        public PianoCompanion.Engine.Services.Chord Chord { set; get; }
        public int Note { set; get; }
        public int MidiCode { set; get; }
        public int Velocity { set; get; }
        public bool IsOn { set; get; }
    }
}
