/*
 * Writes a Standard MIDI File from an event collection: a header chunk with format, track count
 * and tick resolution, then one track chunk per track. Each track's events are copied, sorted and
 * exported in order, so each event writes its delta from the one before. A chunk's length is known
 * only after its events are written, so a zero placeholder goes in first and is patched by seeking
 * back. The target stream must therefore support setting Position, and it is closed when the
 * BinaryWriter is disposed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using NAudio.Utils;

namespace NAudio.Midi
{
    /// <summary>
    /// Represents a MIDI file
    /// </summary>
    public sealed class MidiFile
    {
        private MidiEventCollection events;
        private ushort fileFormat;
        private ushort deltaTicksPerQuarterNote;
        
        /// <summary>
        /// The number of tracks in this file
        /// </summary>
        public int Tracks
        {
            get { return events.Tracks; }
        }

        /// <summary>
        /// Exports a MIDI file from a single MIDI event collection
        /// </summary>
        /// <param name="filename">The filename to save to</param>
        /// <param name="events">The events to save</param>
        public static void Export(string filename, MidiEventCollection events)
        {
            // File.Create replaces any existing file, and the using block closes it even if the
            // export throws.
            using (Stream st = File.Create(filename))
            {
                Export(st, events);
            }
        }

        /// <summary>
        /// Exports a MIDI file from a single MIDI event collection
        /// </summary>
        /// <param name="stream">The stream to write to</param>
        /// <param name="events">The events to save</param>
        public static void Export(Stream stream, MidiEventCollection events)
        {
            // Only formats 0 and 1 are accepted; any other type throws before a single byte is
            // written.
            if (events.MidiFileType != 0 && events.MidiFileType != 1)
            {
                throw new ArgumentException("Can't export a type " + events.MidiFileType + " MIDI file, only Type 0 and Type 1 are supported");
            }

            // Prepare the file header        
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // The header is the tag, a big-endian length of 6, then three big-endian 16-bit
                // fields: format, track count and ticks per quarter note.
                writer.Write(Encoding.ASCII.GetBytes("MThd"));
                writer.Write(BitConverterBE.GetBytes((uint)6));
                writer.Write(BitConverterBE.GetBytes((ushort)events.MidiFileType));
                writer.Write(BitConverterBE.GetBytes((ushort)events.Tracks));
                writer.Write(BitConverterBE.GetBytes((ushort)events.DeltaTicksPerQuarterNote));

                // Write each track
                for (int n = 0; n < events.Tracks; n++)
                {
                    // Records where this chunk starts so its length can be filled in once the
                    // events are written.
                    long position = writer.BaseStream.Position;
                    writer.Write(Encoding.ASCII.GetBytes("MTrk"));

                    // The track length is written at the end of that track
                    // (when all bytes are known).
                    writer.Write(BitConverterBE.GetBytes((uint)0));
            
                    // Sort the events to make sure they go from start to end.
                    List<MidiEvent> trackEventsList = events[n];
                    // Sorting a copy leaves the caller's track list in its original order.
                    var trackEvents = new List<MidiEvent>(trackEventsList);
                    MergeSort.Sort(trackEvents, new MidiEventComparer());

                    // Delta times restart from zero for every track.
                    long absoluteTime = 0;
                    foreach(MidiEvent midiEvent in trackEvents)
                    {
                        midiEvent.Export(ref absoluteTime, writer);
                    }

                    // Write the track length and reset stream position.
                    long trackPosition = writer.BaseStream.Position;
                    // Seeks past the 4-byte tag to the placeholder and stores the length without
                    // the 8 bytes of tag and length field; for example, a chunk ending 20 bytes
                    // after its start stores 12.
                    writer.BaseStream.Position = position + 4;
                    writer.Write(BitConverterBE.GetBytes((uint)(trackPosition - position - 8)));
                    // Returns to the end of the chunk so the next track is appended after it.
                    writer.BaseStream.Position = trackPosition;
                }
            }
        }
    }
}
