/*
 * Holds the tracks of a MIDI file as lists of events, with the file type and tick resolution that
 * MidiFile.Export writes into the header.
 */
using System.Collections.Generic;

namespace NAudio.Midi
{
    /// <summary>
    /// A collection of MIDI events, one list per track
    /// </summary>
    public sealed class MidiEventCollection
    {
        private readonly List<List<MidiEvent>> trackEvents = new List<List<MidiEvent>>();

        /// <summary>
        /// Creates an empty collection
        /// </summary>
        public MidiEventCollection(int midiFileType, int deltaTicksPerQuarterNote)
        {
            MidiFileType = midiFileType;
            DeltaTicksPerQuarterNote = deltaTicksPerQuarterNote;
        }

        /// <summary>
        /// The MIDI file type (0 or 1)
        /// </summary>
        public int MidiFileType { get; private set; }

        /// <summary>
        /// Ticks per quarter note
        /// </summary>
        public int DeltaTicksPerQuarterNote { get; private set; }

        /// <summary>
        /// The number of tracks
        /// </summary>
        public int Tracks
        {
            get { return trackEvents.Count; }
        }

        /// <summary>
        /// The events of a track
        /// </summary>
        public List<MidiEvent> this[int trackNumber]
        {
            get { return trackEvents[trackNumber]; }
        }

        /// <summary>
        /// Adds an empty track and returns its events
        /// </summary>
        public List<MidiEvent> AddTrack()
        {
            var events = new List<MidiEvent>();
            trackEvents.Add(events);
            return events;
        }

        /// <summary>
        /// Adds an event to a track, creating tracks up to it as needed
        /// </summary>
        public void AddEvent(MidiEvent midiEvent, int trackNumber)
        {
            while (trackEvents.Count <= trackNumber)
                AddTrack();
            trackEvents[trackNumber].Add(midiEvent);
        }
    }
}
