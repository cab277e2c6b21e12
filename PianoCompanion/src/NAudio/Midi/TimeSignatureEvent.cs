/*
 * Holds a time signature's numerator, denominator, metronome click ticks and thirty-second notes
 * per quarter note. Export writes them after the base meta event output, preceded by a length byte
 * of 4. The denominator is stored as a power of two (2 for a quarter), as the file holds it;
 * TimeSignature shows it as the note value (4/4).
 */
using System;
using System.IO;

namespace NAudio.Midi
{
    /// <summary>
    /// Represents a MIDI time signature event
    /// </summary>
    public sealed class TimeSignatureEvent : MetaEvent
    {
        private byte numerator;
        private byte denominator;
        private byte ticksInMetronomeClick;
        private byte no32ndNotesInQuarterNote;

        /// <summary>
        /// Creates a time signature event
        /// </summary>
        public TimeSignatureEvent(long absoluteTime, int numerator, int denominator, int ticksInMetronomeClick, int no32ndNotesInQuarterNote)
            : base(MetaEventType.TimeSignature, 4, absoluteTime)
        {
            this.numerator = (byte)numerator;
            this.denominator = (byte)denominator;
            this.ticksInMetronomeClick = (byte)ticksInMetronomeClick;
            this.no32ndNotesInQuarterNote = (byte)no32ndNotesInQuarterNote;
        }

        /// <summary>
        /// Gets the time signature as a string
        /// </summary>
        public string TimeSignature
        {
            get { return String.Format("{0}/{1}",numerator,1 << denominator); }
        }

        /// <summary>
        /// Exports this event
        /// </summary>
        /// <param name="absoluteTime">The absolute time</param>
        /// <param name="writer">The writer to write to</param>
        public sealed override void Export(ref long absoluteTime, System.IO.BinaryWriter writer)
        {
            base.Export(ref absoluteTime, writer);
            // Four single-byte fields follow in a fixed order that a reader depends on.
            writer.Write((byte)4);
            writer.Write(numerator);
            writer.Write(denominator);
            writer.Write(ticksInMetronomeClick);
            writer.Write(no32ndNotesInQuarterNote);
        }
    }
}
