using System;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using Zendelix.Dto;
using System.Collections.Generic;
using Zendelix.Engine;
using System.Linq;
using System.Threading;
using Zendelix.Util;
using Foundation;

namespace PianoCompanion.Engine
{
    /// <summary>
    /// Keeps a list of recorded MIDI event records and a play queue, together with recording and
    /// playing flags, start and end times, a playback timer and a StateChanged callback. Callers
    /// read the notes as a freshly built, time-ordered list. Adding or removing items in that list
    /// leaves the recording itself unchanged. Times are ticks from the start of the recording, at
    /// TicksPerQuarterNote and 120 beats a minute. The preview raises NotePlayed for each note at
    /// its time after the preview's start, from a run-loop timer; stopping it releases the notes it
    /// left sounding. A take ends with the notes still held released.
    /// </summary>
    public sealed class NoteRecorder : IDisposable
    {
        public delegate void NotePlayerEventHandler(int code, int note, int velocity);
        public event NotePlayerEventHandler NotePlayed;

        public const int TicksPerQuarterNote = 480;
        public const int TicksPerSecond = TicksPerQuarterNote * 2;

        private List<MidiEventDto> _recordedNotes = new List<MidiEventDto>();
        private Queue<MidiEventDto> _playQueue = new Queue<MidiEventDto>();
        private readonly HashSet<int> _sounding = new HashSet<int>();
        private bool _isRecording;
        private bool _isPlaying;

        private double _startTime;
        private double _endTime;

        private NSTimer _playTimer;

        /// <summary>
        /// The getter is private, so outside code can set the callback but never read or invoke it.
        /// </summary>
        public Action<bool> StateChanged { private get; set; }

        /// <summary>
        /// Starts a new take: earlier notes are dropped and times count from now.
        /// </summary>
        public void StartRecording()
        {
            StopPreview();
            _recordedNotes.Clear();
            _startTime = Util.Time();
            _isRecording = true;
        }

        public void StopRecording()
        {
            if (_isRecording)
                foreach (var held in _recordedNotes.GroupBy(n => n.Note).Select(g => g.Last()).Where(n => n.Code == 0x90 && n.Velocity > 0).ToList())
                    Note(0x80, (byte)held.Note, 0);
            _isRecording = false;
        }

        public void ClearNotes()
        {
            _recordedNotes.Clear();
        }

        public void PlayPreview()
        {
            StopRecording();
            StopPreview();
            _playQueue = new Queue<MidiEventDto>(OrderedNotes);
            _startTime = Util.Time();
            _isPlaying = true;
            PlayTimerTick(null);
        }

        public void StopPreview()
        {
            DisposeTimer();
            _playQueue.Clear();
            _isPlaying = false;
            foreach (var note in _sounding.ToList())
            {
                _sounding.Remove(note);
                NotePlayed?.Invoke(0x80, note, 0);
            }
        }

        /// <summary>
        /// Keeps a channel message while recording, at the ticks elapsed since the start.
        /// </summary>
        public void Note(byte code, byte note, byte velocity)
        {
            if (_isRecording)
                _recordedNotes.Add(new MidiEventDto { Code = code, Note = note, Velocity = velocity, Time = Ticks });
        }

        private int Ticks { get { return (int)Math.Round(CurrentTime * TicksPerSecond); } }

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
                return _recordedNotes.OrderBy(v => v.Time).ToList();
            }
        }

        /// <summary>
        /// Elapsed time is measured from _startTime using Util.Time, so it is meaningful only after
        /// a start time has been set.
        /// </summary>
        public double CurrentTime { get { return Util.Time() - _startTime; } }

        private void DisposeTimer()
        {
            _playTimer?.Invalidate();
            _playTimer = null;
        }

        /// <summary>
        /// Plays the notes that are due, then waits for the next one; the preview ends with the last.
        /// </summary>
        private void PlayTimerTick(NSTimer timer)
        {
            while (_playQueue.Count > 0 && _playQueue.Peek().Time <= Ticks)
            {
                var midiEvent = _playQueue.Dequeue();
                if (midiEvent.Code == 0x90 && midiEvent.Velocity > 0)
                    _sounding.Add(midiEvent.Note);
                else
                    _sounding.Remove(midiEvent.Note);
                NotePlayed?.Invoke(midiEvent.Code, midiEvent.Note, midiEvent.Velocity ?? 0);
            }
            if (_playQueue.Count == 0)
                StopPreview();
            else
                _playTimer = NSTimer.CreateScheduledTimer(TimeSpan.FromSeconds((double)_playQueue.Peek().Time / TicksPerSecond - CurrentTime), PlayTimerTick);
        }

        public void NoteOn(int note)
        {
            Note(0x90, (byte)note, 100);
        }

        public void NoteOff(int note)
        {
            Note(0x80, (byte)note, 0);
        }

        public void Dispose()
        {
            StopPreview();
        }
    }
}
