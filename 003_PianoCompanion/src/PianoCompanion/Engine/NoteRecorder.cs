using System;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using Zendelix.Dto;
using System.Collections.Generic;
using Zendelix.Engine;
using System.Linq;
using System.Threading;
using Zendelix.Util;

namespace PianoCompanion.Engine
{
    /// <summary>
    /// Keeps a list of recorded MIDI event records and a play queue, together with recording and
    /// playing flags, start and end times, a playback timer and a StateChanged callback. Callers
    /// read the notes as a freshly built, time-ordered list. Adding or removing items in that list
    /// leaves the recording itself unchanged.
    /// </summary>
    public sealed class NoteRecorder : IDisposable
    {
        public delegate void NotePlayerEventHandler(int e, int n, int v);
        public event NotePlayerEventHandler NotePlayed;

        private List<MidiEventDto> _recordedNotes;
        private Queue<MidiEventDto> _playQueue;
        private bool _isRecording;
        private bool _isPlaying;

        private double _startTime;
        private double _endTime;

        private System.Timers.Timer _playTimer;

        /// <summary>
        /// The getter is private, so outside code can set the callback but never read or invoke it.
        /// </summary>
        public Action<bool> StateChanged { private get; set; }

        public void StartRecording()
        {
        }

        public void StopRecording()
        {
        }

        public void ClearNotes()
        {
        }

        public void PlayPreview()
        {
        }

        public void StopPreview()
        {
        }

        public bool IsRecording
        {
            get { return _isRecording; }
        }

        public bool IsPlaying
        {
            get { return _isPlaying; }
        }

        public bool HasNotes
        {
            // True as soon as at least one note has been recorded, whatever its time.
            get { return OrderedNotes.Any(); }
        }

        public List<MidiEventDto> OrderedNotes 
        {
            get 
            {
                // OrderBy is a stable sort, so notes with equal times keep the order in which they
                // were recorded. Every call sorts again and returns a new list.
                var value = _recordedNotes.OrderBy(v => v.Time).ToList();
                return value;
            }
        }

        /// <summary>
        /// Elapsed time is measured from _startTime using Util.Time, so it is meaningful only after
        /// a start time has been set.
        /// </summary>
        public double CurrentTime { get { return Util.Time() - _startTime; } }

        private void DisposeTimer()
        {
        }

        private void PlayTimerTick(object sender, System.Timers.ElapsedEventArgs e)
        {
        }

        public void NoteOn(int n)
        {
        }

        public void NoteOff(int n)
        {
        }

        public void Dispose()
        {
        }
    }
}
