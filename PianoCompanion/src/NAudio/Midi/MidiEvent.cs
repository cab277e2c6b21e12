/*
 * Holds one MIDI event's absolute tick time, channel and command code, and writes it into a track
 * as a delta time followed by a command byte. Export takes the previous event's absolute time by
 * reference and moves it forward, so a track's events must be exported in time order, starting
 * from zero, for the deltas to come out right. WriteVarInt supplies the variable-length encoding
 * used for delta times and meta lengths.
 */
using System;
using System.IO;

namespace NAudio.Midi
{
    /// <summary>
    /// Represents an individual MIDI event
    /// </summary>
    public class MidiEvent
    {
        private MidiCommandCode commandCode;
        private int channel;
        private long absoluteTime;

        /// <summary>
        /// Creates a new MIDI event
        /// </summary>
        public MidiEvent(long absoluteTime, int channel, MidiCommandCode commandCode)
        {
            this.absoluteTime = absoluteTime;
            this.channel = channel;
            this.commandCode = commandCode;
        }

        /// <summary>
        /// The MIDI channel number for this event
        ///</summary>
        public virtual int Channel
        {
            set 
            {
                // Channels are numbered 1 to 16 here, not 0 to 15, and a value outside that range
                // throws before the field changes.
                if ((value < 1) || (value > 16))
                {
                    String msg = String.Format(@"MIDI channel number must be 1 thru 16 [{0}]", value);
                    throw new ArgumentOutOfRangeException(msg);
                }
                this.channel = value; 
            }
        }

        /// <summary>
        /// The time of this event in ticks
        /// </summary>
        public long AbsoluteTime
        {
            get { return absoluteTime; }
            set { absoluteTime = value; }
        }

        /// <summary>
        /// The MIDI command code
        /// </summary>
        public MidiCommandCode CommandCode
        {
            get { return commandCode; }
        }

        /// <summary>
        /// Writes a variable length integer to a stream
        /// </summary>
        /// <param name="writer">the binary writer</param>
        /// <param name="value">the value to write</param>        
        public static void WriteVarInt(BinaryWriter writer, int value)
        {
            // Splits the value into 7-bit groups, least significant first; for example, 200 gives
            // buffer[0] = 0x48 and buffer[1] = 0x01. Four groups cover values up to 0x0FFFFFFF,
            // the largest a MIDI variable-length quantity may hold.
            int n = 0;
            byte[] buffer = new byte[4];

            // A do-while is used so that zero still produces one byte, 0x00.
            do
            {
                buffer[n++] = (byte)(value & 0x7F);
                
                value >>= 7;
                
            } while (value > 0);

            // Writes the groups back to front and sets the high bit on every byte except the last,
            // so 200 becomes 0x81 0x48 and a reader knows where the number ends.
            while (n > 0)
            {                
                n--;

                if(n > 0)
                {
                    writer.Write((byte)(buffer[n] | 0x80));
                }
                else
                {
                    writer.Write(buffer[n]);
                }
            }
        }

        /// <summary>
        /// Exports this event
        /// </summary>
        /// <param name="absoluteTime">The absolute time of this event</param>
        /// <param name="writer">The writer to export to</param>
        public virtual void Export(ref long absoluteTime, BinaryWriter writer)
        {
            // The delta is measured from the previous event's time, which the caller passes in;
            // the value is then updated so the next event measures from this one.
            MidiEvent.WriteVarInt(writer, (int) (AbsoluteTime - absoluteTime));
            absoluteTime = AbsoluteTime;
            // Channel messages carry their channel (1 to 16) in the low nibble of the status byte.
            if (CommandCode < MidiCommandCode.Sysex)
            {
                writer.Write((byte)((int)CommandCode + channel - 1));
            }
            else if ((int) CommandCode < 256)
            {
                writer.Write((byte)CommandCode);
            }
            else
            {
                writer.Write((byte)MetaEventType.TrackSequenceNumber);
            }
        }
    }
}
