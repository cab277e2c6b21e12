/*
 * Event data carrying a track item position, given at construction and settable afterwards.
 */
using System;

namespace PianoCompanion.Engine.Services
{
    public sealed class TrackItemChangedEventArgs : EventArgs
    {
        public int Position { set; get; }
        public TrackItemChangedEventArgs(int position) { Position = position; }
    }
}
