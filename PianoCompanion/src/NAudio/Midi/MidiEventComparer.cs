using System.Collections.Generic;

namespace NAudio.Midi
{
    /// <summary>
    /// Comparer class used to sort MIDI events correctly
    /// </summary>
    public sealed class MidiEventComparer : IComparer<MidiEvent>
    {
        /// <summary>
        /// Compares two events by absolute time
        /// </summary>
        public int Compare(MidiEvent x, MidiEvent y)
        {
            return x.AbsoluteTime.CompareTo(y.AbsoluteTime);
        }
    }
}
