/*
 * Drives sound through an audio-unit graph that holds a sampler. Live notes and program changes go
 * to the sampler as MIDI events, and whole tracks are turned into a MusicSequence played by a
 * MusicPlayer. While a track plays, a chain of one-shot NSTimers steps through the start times of
 * its items, tells the player which item is current, and raises TrackEnded at the end. One lock
 * object guards the sampler note calls, PlayTrack and Stop. InitSession must run before any note
 * is sent, because the sampler unit is created there.
 */
using System;

using Foundation;
using AudioToolbox;
using AudioUnit;
using CoreMidi;
using ObjCRuntime;
using AVFoundation;

using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using Zendelix.Engine;

namespace PianoCompanion
{
    public sealed class Sequencer
    {
        private AudioUnit.AudioUnit samplerUnit;
        private AudioUnit.AudioUnit outputUnit;
        /// <summary>
        /// C# locks are reentrant, so PlayTrack can call Stop, and Stop can call NoteOff, while the
        /// lock is already held.
        /// </summary>
        private object SyncObj;
        private int samplerNode = -1;
        private int outputNode = -1;
        private nint virtualEndpoint;
        private MidiClient _client;
        private AUGraph auGraph;
        private MusicPlayer musicPlayer;
        private Track _lastTrack;
        /// <summary>
        /// Total length of the last track in seconds; Tick ends the track when the time reaches
        /// this value.
        /// </summary>
        private double _maxTrackLength;
        private long _timestamp;
        /// <summary>
        /// Set by Tick at the end of the track and reset by PlayTrack; IsPlaying reads it together
        /// with musicPlayer.
        /// </summary>
        private bool _isTrackEnded;
        private IOS5PlusPlayer _player;
        /// <summary>
        /// Index of the item now sounding, or -1 before the first Tick; only the setter notifies
        /// the player.
        /// </summary>
        private int _currentTrackItemPosition;
        /// <summary>
        /// Start time in seconds of each item of the last track, in ascending order; Tick searches
        /// it to find the current item.
        /// </summary>
        private double[] _trackItemStarts;
        private static bool isDevice;
        private Random rand;
        /// <summary>
        /// The notes of each item, kept so Stop can release the notes of the current item.
        /// </summary>
        private int[][] _itemNotes;
        /// <summary>
        /// The pending one-shot timer of the Tick chain.
        /// </summary>
        private NSTimer _tickTimer;

        static Sequencer()
        {
            isDevice = Runtime.Arch == Arch.DEVICE;
        }

        public void OnTrackEnded(EventArgs e)
        {
            // A local copy keeps the invoke from seeing the event change to null between the check
            // and the call.
            var handler = TrackEnded;
            handler?.Invoke(this, e);
        }

        public event EventHandler<EventArgs> TrackEnded;

        private int CurrentTrackItemPosition
        {
            set
            {
                // Setting the same index again raises no event, so an item is announced once.
                if (value == _currentTrackItemPosition)
                    return;
                _currentTrackItemPosition = value;
                _player.OnTrackItemChanged(new TrackItemChangedEventArgs(value));
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Sequencer(IOS5PlusPlayer player)
        {
            _player = player;
            SyncObj = new object();
        }

        public void Init(byte instrument)
        {
        }

        public void NoteOn(int note, int velocity)
        {
            // 0x90 is the MIDI note-on status for channel 1; the last argument is a sample offset
            // of 0, so the note sounds at once.
            lock (SyncObj)
                samplerUnit.MusicDeviceMIDIEvent(0x90, (uint)note, (uint)velocity, 0);
        }

        public void NoteOff(int note)
        {
            // 0x80 is the MIDI note-off status for channel 1, sent with a release velocity of 0.
            lock (SyncObj)
                samplerUnit.MusicDeviceMIDIEvent(0x80, (uint)note, 0, 0);
        }

        public bool IsPlaying
        {
            get
            {
                // True from PlayTrack until Stop clears the player or Tick marks the end.
                return musicPlayer != null && !_isTrackEnded;
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PlayTrack(Track track, double tempoBPM) {
            lock (SyncObj)
            {
                // Stops any earlier track first, so its timer and held notes do not carry over.
                Stop();
                var sequence = new MusicSequence();
                // A tempo event at beat 0 makes every beat last 60 / tempoBPM seconds.
                sequence.GetTempoTrack().AddNewExtendedTempoEvent(0, tempoBPM);
                var music = sequence.CreateTrack();
                var items = track.Items;
                _trackItemStarts = new double[items.Count];
                _itemNotes = new int[items.Count][];
                double beat = 0;
                for (int i = 0; i < items.Count; i++)
                {
                    // The item's start in seconds is its beat × 60 / BPM; for example, beat 6 at
                    // 120 BPM starts at 3 s.
                    _trackItemStarts[i] = beat * 60 / tempoBPM;
                    var notes = _itemNotes[i] = _player.NotesOf(items[i]);
                    // Each strike lasts the item's note value (a quarter is a beat) times its duration.
                    double strike = items[i].Duration * 4.0 / items[i].Measure.NoteCount;
                    // For example, Duration 2 with a Measure.NoteCount of 4 gives a 2-beat strike.
                    // Repeats below 1 still strike once, and each repeat moves the beat forward by
                    // one strike.
                    for (int r = 0; r < Math.Max(items[i].Repeats, 1); r++, beat += strike)
                        for (int n = 0; n < notes.Length; n++)
                        {
                            // In arpeggio mode the strike is split evenly: three notes in a 2-beat
                            // strike each last 2/3 beat and start n × 2/3 beats in. Otherwise all
                            // notes start together and last the whole strike.
                            double length = _player.Arpeggio ? strike / notes.Length : strike;
                            // The note message carries channel 0, the note as a byte, velocity
                            // 100, release velocity 0 and a duration in beats.
                            music.AddMidiNoteEvent(beat + (_player.Arpeggio ? n * length : 0), new MidiNoteMessage(0, (byte)notes[n], 100, 0, (float)length));
                        }
                }
                _lastTrack = track;
                // Two items of one 2-beat strike each end at beat 4, which is 4 × 60 / 120 = 2 s
                // at 120 BPM.
                _maxTrackLength = beat * 60 / tempoBPM;
                _isTrackEnded = false;
                // Set directly, bypassing the setter, so that Tick(0) reports the first item as a
                // change.
                _currentTrackItemPosition = -1;
                musicPlayer = new MusicPlayer { MusicSequence = sequence };
                musicPlayer.Start();
                // Starts the timer chain at time 0; the times Tick sees come from the timers, not
                // from the MusicPlayer.
                Tick(0);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PlayMidi(string midiPath, double tempoBPM, bool withTimerEvents = false)
        {
        }


        /// <summary>Stops the sequence and the timer; the notes of the item playing are released.</summary>
        public void Stop()
        {
            lock (SyncObj)
            {
                // Cancelling the pending tick stops any later item change or TrackEnded from
                // firing.
                _tickTimer?.Invalidate();
                // The current item's notes are released only while playing and only once an item
                // has started.
                if (IsPlaying && _currentTrackItemPosition >= 0)
                    foreach (var note in _itemNotes[_currentTrackItemPosition])
                        NoteOff(note);
                musicPlayer?.Stop();
                // Clearing the player makes IsPlaying false.
                musicPlayer = null;
            }
        }

        [ObjCRuntime.MonoPInvokeCallbackAttribute(typeof(MidiReadProc))]
        private static void Read(IntPtr pktlist, IntPtr readProcRefCon, IntPtr srcConnRefCon)
        {
        }

        /// <summary>At a time of the sequence (seconds): moves to the item playing, ends the track at its end, else waits for the next item.</summary>
        internal void Tick(double tick)
        {
            // Finds the last item whose start is at or before the tick, or -1 if there is none;
            // for example, starts {0, 1, 3} at tick 1 give index 1.
            int position = Array.FindLastIndex(_trackItemStarts, start => start <= tick);
            CurrentTrackItemPosition = position;
            // Checked after the position update, so the last item is reported before the track
            // ends.
            if (tick >= _maxTrackLength)
            {
                _isTrackEnded = true;
                OnTrackEnded(EventArgs.Empty);
                return;
            }
            // The next wake-up is the next item's start or, after the last item, the track's end;
            // for example, starts {0, 1, 3}, length 4 and tick 1 give next 3 and a 2 s timer.
            double next = position + 1 < _trackItemStarts.Length ? _trackItemStarts[position + 1] : _maxTrackLength;
            // Each timer calls Tick again, which schedules the next timer; scheduled timers run on
            // the current thread's run loop.
            _tickTimer = NSTimer.CreateScheduledTimer(TimeSpan.FromSeconds(next - tick), t => Tick(next));
        }

        public void StopEngine()
        {
        }
         private void InitAUGraph()
        {
            auGraph = new AUGraph();
            samplerNode = auGraph.AddNode(AudioComponentDescription.CreateMusicDevice(AudioTypeMusicDevice.Sampler));
            auGraph.Open();
            // The unit is read after Open, because a node's audio unit exists only once the graph
            // is open.
            samplerUnit = auGraph.GetNodeInfo(samplerNode);
            // The graph is initialized and then started, so the sampler can render once
            // InitSession returns.
            auGraph.Initialize();
            auGraph.Start();
        }


        public void InitSession()
        {
            // Builds the graph only once; later calls, such as from Init on the player, keep the
            // same graph and sampler.
            if (auGraph == null)
                InitAUGraph();
        }
        
        

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetInstrument(byte instrumentId) {
            // 0xC0 is a MIDI program change on channel 1; it carries a single data byte, so the
            // second one is 0.
            samplerUnit.MusicDeviceMIDIEvent(0xC0, instrumentId, 0, 0);
        }
        
        /// <summary>
        /// The U4 marshalling passes the property, scope and element as 32-bit unsigned integers.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox", EntryPoint = "AudioUnitSetProperty")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static extern int AudioUnitSetProperty(IntPtr unit, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] uint prop, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] AudioUnitScopeType scope, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)] uint element, SamplerBankPresetData inData, uint inDataSize);

        [System.Runtime.InteropServices.DllImport("/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox", EntryPoint = "MusicSequenceSetMIDIEndpoint")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static extern int MusicSequenceSetMIDIEndpoint(IntPtr sequence, IntPtr inEndpoint);

        [System.Runtime.InteropServices.DllImport("/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox", EntryPoint = "MusicDeviceMIDIEvent")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static extern int MusicDeviceMIDIEvent(IntPtr inUnit, uint inStatus, uint inData1, uint inData2, uint inOffsetSampleFrame);

        [System.Runtime.InteropServices.DllImport("/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox", EntryPoint = "MusicSequenceGetIndTrack")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static extern int MusicSequenceGetIndTrack(IntPtr sequence, uint trackIndex, out IntPtr outTrack);

        [System.Runtime.InteropServices.DllImport("/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox", EntryPoint = "MusicTrackGetProperty")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static extern int MusicTrackGetProperty(IntPtr inTrack, uint propertyID, ref double outValueDouble, ref uint ioLength);

        [System.Runtime.InteropServices.DllImport("/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox", EntryPoint = "MusicPlayerGetTime")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static extern int MusicPlayerGetTime(IntPtr inMusicPlayer, ref double time);

        [System.Runtime.InteropServices.DllImport("/System/Library/Frameworks/AudioToolbox.framework/AudioToolbox", EntryPoint = "MusicTrackSetProperty")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static extern int MusicTrackSetProperty(IntPtr inTrack, uint propertyId, Sequencer.MusicTrackLoopInfo inData, uint inLength);

        [System.Runtime.InteropServices.DllImport("/System/Library/Frameworks/CoreMIDI.framework/CoreMIDI", EntryPoint = "MIDIDestinationCreate")]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static extern int MIDIDestinationCreate(int client, IntPtr name, MidiReadProc readProc, IntPtr refConnection, out IntPtr outDest);
        
        /// <summary>
        /// Sequential layout keeps the field order: a URL pointer, then one byte each for the bank
        /// MSB, the bank LSB, the preset and a reserved field.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        public sealed class SamplerBankPresetData
        {
            public IntPtr bankURL;

            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public SamplerBankType bankMSB = SamplerBankType.DefaultMelodicBankMSB;

            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public SamplerBankType bankLSB = SamplerBankType.DefaultBankLSB;

            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public byte presetID;

            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            public byte reserved;
        }

        /// <summary>
        /// DefaultMelodicBankMSB follows 120 and so equals 121.
        /// </summary>
        public enum SamplerBankType : byte
        {
            DefaultPercussionBankMSB = 120,

            DefaultMelodicBankMSB,

            DefaultBankLSB = 0
        }

        /// <summary>
        /// Sequential layout passes the loop duration first and the loop count second.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        public sealed class MusicTrackLoopInfo
        {
            public double loopDuration;
            public int numberOfLoops;
        }

        /// <summary>
        /// Has the shape of a CoreMIDI read callback: a packet list and two reference pointers.
        /// </summary>
        private delegate void MidiReadProc(IntPtr pktlist, IntPtr readProcRefCon, IntPtr srcConnRefCon);
    }
}
