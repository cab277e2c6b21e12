/*
 * Adds a note number and velocity to a MIDI event, checks both against the 7-bit range 0 to 127,
 * and exports them as the two data bytes after the status byte. NoteName turns the note number
 * into a pitch name plus an octave, and linkedEvent lets a subclass tie this event to a companion
 * event.
 */
using System;
using System.IO;

namespace NAudio.Midi
{
    /// <summary>
    /// Represents a MIDI note event
    /// </summary>
    public class NoteEvent : MidiEvent
    {
        private int noteNumber;
        private int velocity;
        protected MidiEvent linkedEvent;

        /// <summary>
        /// Creates a note event
        /// </summary>
        public NoteEvent(long absoluteTime, int channel, MidiCommandCode commandCode, int noteNumber, int velocity)
            : base(absoluteTime, channel, commandCode)
        {
            this.NoteNumber = noteNumber;
            this.Velocity = velocity;
        }

        /// <summary>
        /// The note number
        /// </summary>
        public virtual int NoteNumber
        {
            get { return noteNumber; }
            set 
            {
                // The check runs before assignment, so a rejected value leaves the previous note
                // number in place.
                if((value < 0) || (value > 127))
                {
                    throw new ArgumentOutOfRangeException("value", "Note number must be in the range 0-127");
                }
                noteNumber = value; 
            }
        }

        /// <summary>
        /// The velocity
        /// </summary>
        public int Velocity
        {
            set 
            {
                if ((value < 0) || (value > 127))
                {
                    throw new ArgumentOutOfRangeException("value", "Velocity must be in the range 0-127");
                }
                velocity = value;                 
            }
        }

        static readonly string[] NoteNames = new string [] { "C", "Db", "D", "Eb", "E", "F", "F#", "G", "Ab", "A", "Bb", "B" };
        /// <summary>
        /// Gets a note name
        /// </summary>
        public string NoteName
        {
            get
            {
                // Any command other than note on or note off gets placeholder text instead of a
                // pitch name.
                if (CommandCode == MidiCommandCode.NoteOn || CommandCode == MidiCommandCode.NoteOff)
                {
                    // Octaves are numbered so that note 60 is C4: 60 / 12 - 1 = 4 and 60 % 12 = 0.
                    // Note 0 gives C-1.
                    int octave = (NoteNumber / 12) - 1;
                    return String.Format("{0}{1}", NoteNames[NoteNumber % 12], octave);
                }
                else
                {
                    return "Not a note";
                }
            }
        }

        /// <summary>
        /// Exports this event
        /// </summary>
        /// <param name="absoluteTime">This event's absolute time</param>
        /// <param name="writer">The writer to write to</param>
        public sealed override void Export(ref long absoluteTime, BinaryWriter writer)
        {
            // The base writes the delta time and status byte; the note and velocity bytes must
            // follow it in that order.
            base.Export(ref absoluteTime, writer);
            // Both setters keep the values within 0 to 127, so each fits in one data byte with the
            // high bit clear.
            writer.Write((byte)noteNumber);
            writer.Write((byte)velocity);
        }
    }
}
