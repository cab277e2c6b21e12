/*
 * Writes a tempo meta event. After the base meta export it writes a byte 3, then the
 * microseconds-per-quarter-note value as three big-endian bytes.
 */
using System.IO;

namespace NAudio.Midi
{
    /// <summary>
    /// Represents a MIDI Tempo event
    /// </summary>
    public sealed class TempoEvent : MetaEvent
    {
        private int microsecondsPerQuarterNote;

        /// <summary>
        /// Creates a tempo event
        /// </summary>
        public TempoEvent(int microsecondsPerQuarterNote, long absoluteTime)
            : base(MetaEventType.SetTempo, 3, absoluteTime)
        {
            this.microsecondsPerQuarterNote = microsecondsPerQuarterNote;
        }

        /// <summary>
        /// Exports this event
        /// </summary>
        /// <param name="absoluteTime">The absolute time</param>
        /// <param name="writer">The writer to write to</param>
        public sealed override void Export(ref long absoluteTime, BinaryWriter writer)
        {
            base.Export(ref absoluteTime, writer);
            writer.Write((byte)3);
            int mspqn = microsecondsPerQuarterNote;
            // Only the low 24 bits are kept; for example, 500000 (0x07A120) is written as 0x07,
            // 0xA1, 0x20.
            writer.Write((byte)((mspqn >> 16) & 0xFF));
            writer.Write((byte)((mspqn >> 8) & 0xFF));
            writer.Write((byte)((mspqn >> 0) & 0xFF));
        }
    }
}
