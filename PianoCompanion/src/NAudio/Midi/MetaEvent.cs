/*
 * Writes a MIDI meta event after the base class has written the delta time and command byte: one
 * byte for the meta type; for a plain meta event, the payload length as a variable-length integer,
 * then the payload itself (subclasses write their own).
 */
using System.IO;

namespace NAudio.Midi
{
    /// <summary>
    /// Represents a MIDI Meta-Event
    /// </summary>
    public class MetaEvent : MidiEvent
    {
        private MetaEventType metaEvent;
        internal int metaDataLength;
        private byte[] data;

        /// <summary>
        /// Creates a meta event of the given type and payload length
        /// </summary>
        public MetaEvent(MetaEventType metaEventType, int metaDataLength, long absoluteTime)
            : base(absoluteTime, 1, MidiCommandCode.MetaEvent)
        {
            this.metaEvent = metaEventType;
            this.metaDataLength = metaDataLength;
        }

        /// <summary>
        /// Gets the type of this meta event
        /// </summary>
        public MetaEventType MetaEventType
        {
            get { return metaEvent; }
        }
              
        /// <summary>
        /// Calls base class export first, then exports the data
        /// specific to this event
        /// </summary>
        public override void Export(ref long absoluteTime, BinaryWriter writer)
        {
            base.Export(ref absoluteTime, writer);
            writer.Write((byte)metaEvent);
            // Subclasses write their own length and payload; a plain meta event writes a zeroed one.
            if (GetType() != typeof(MetaEvent)) return;
            MidiEvent.WriteVarInt(writer, metaDataLength);
            writer.Write(data ?? new byte[metaDataLength]);
        }
    }
}
