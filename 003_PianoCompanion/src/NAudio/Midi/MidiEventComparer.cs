using System.Collections.Generic;

namespace NAudio.Midi
{
    /// <summary>
    /// Comparer class used to sort MIDI events correctly
    /// </summary>
    public sealed class MidiEventComparer : IComparer<MidiEvent>
    {
    }
}
