/*
 * Event data carrying the chord that changed, settable after construction.
 */
using System;
using PianoCompanion.Engine.Services;
namespace PianoCompanion.Screens
{
    public sealed class ChordChangedEventAgrs : EventArgs
    {
        public ChordChangedEventAgrs(Chord chord)
        {
            Chord = chord;
        }

        public Chord Chord { set; get; }
    }
}
