// Stands in for iOS AudioToolbox and AudioUnit: an audio graph whose sampler unit renders nothing;
// each MIDI event reaching the sampler is printed by the host as "♪ on NOTE VEL", "♪ off NOTE" or
// "♪ program N"; a sequence played prints its notes with their times.
using System.Collections.Generic;
using System.Linq;
using UIKit;

namespace AudioUnit
{
	public enum AudioUnitScopeType { }

	public enum AudioTypeMusicDevice { Sampler }

	public struct AudioComponentDescription
	{
		public static AudioComponentDescription CreateMusicDevice (AudioTypeMusicDevice type) => new AudioComponentDescription ();
	}

	public class AudioUnit
	{
		public int MusicDeviceMIDIEvent (uint status, uint data1, uint data2, int offsetSampleFrame = 0)
		{
			uint kind = status & 0xF0;
			if (kind == 0x90 && data2 > 0)
				TextHost.Print ($"♪ on {data1} {data2}");
			else if (kind == 0x80 || kind == 0x90)
				TextHost.Print ($"♪ off {data1}");
			else if (kind == 0xC0)
				TextHost.Print ($"♪ program {data1}");
			return 0;
		}
	}

	public class AUGraph
	{
		readonly List<AudioUnit> _units = new List<AudioUnit> ();
		public int AddNode (AudioComponentDescription description) { _units.Add (new AudioUnit ()); return _units.Count - 1; }
		public int Open () => 0;
		public AudioUnit GetNodeInfo (int node) => _units[node];
		public int Initialize () => 0;
		public int Start () => 0;
	}
}

namespace AudioToolbox
{
	// Playing a sequence prints its note events in time order, each with its time in seconds from the beats and the tempo.
	public class MusicPlayer
	{
		public MusicSequence MusicSequence { get; set; }
		public int Start ()
		{
			var secondsPerBeat = 60 / MusicSequence.GetTempoTrack ().Tempo;
			foreach (var e in MusicSequence.Tracks.SelectMany (t => t.Notes).SelectMany (n => new[] { (Beat: n.Beat, Velocity: n.Message.Velocity, Note: n.Message.Note), (Beat: n.Beat + n.Message.Duration, Velocity: (byte)0, Note: n.Message.Note) }).OrderBy (e => e.Beat).ThenBy (e => e.Velocity))
				TextHost.Print (e.Velocity > 0 ? $"♪ on {e.Note} {e.Velocity} at {e.Beat * secondsPerBeat:0.000}s" : $"♪ off {e.Note} at {e.Beat * secondsPerBeat:0.000}s");
			return 0;
		}
		public int Stop () => 0;
	}

	public class MusicSequence
	{
		internal readonly List<MusicTrack> Tracks = new List<MusicTrack> ();
		readonly MusicTrack _tempo = new MusicTrack ();
		public MusicTrack CreateTrack () { Tracks.Add (new MusicTrack ()); return Tracks[Tracks.Count - 1]; }
		public MusicTrack GetTempoTrack () => _tempo;
	}

	public class MusicTrack
	{
		internal readonly List<(double Beat, MidiNoteMessage Message)> Notes = new List<(double, MidiNoteMessage)> ();
		internal double Tempo = 120;
		public int AddMidiNoteEvent (double timeStamp, MidiNoteMessage message) { Notes.Add ((timeStamp, message)); return 0; }
		public int AddNewExtendedTempoEvent (double timeStamp, double bpm) { Tempo = bpm; return 0; }
	}

	public struct MidiNoteMessage
	{
		public MidiNoteMessage (byte channel, byte note, byte velocity, byte releaseVelocity, float duration) { Channel = channel; Note = note; Velocity = velocity; ReleaseVelocity = releaseVelocity; Duration = duration; }
		public byte Channel, Note, Velocity, ReleaseVelocity;
		public float Duration;
	}
}
