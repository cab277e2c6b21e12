/*
 * Writes a MIDI meta event after the base class has written the delta time and command byte: one
 * byte for the meta type, the payload length as a variable-length integer, then the payload
 * itself.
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
            // The length written is taken from the payload array itself, not from metaDataLength.
            MidiEvent.WriteVarInt(writer, data.Length);
            writer.Write(data);
        }
    }
}
