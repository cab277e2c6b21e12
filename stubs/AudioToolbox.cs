// Stands in for iOS AudioToolbox and AudioUnit: an audio graph whose sampler unit renders nothing;
// each MIDI event reaching the sampler is printed by the host as "♪ on NOTE VEL", "♪ off NOTE" or
// "♪ program N".
using UIKit;

namespace AudioUnit
{
	public enum AudioUnitScopeType { Global, Input, Output }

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
		readonly System.Collections.Generic.List<AudioUnit> _units = new System.Collections.Generic.List<AudioUnit> ();
		public int AddNode (AudioComponentDescription description) { _units.Add (new AudioUnit ()); return _units.Count - 1; }
		public int Open () => 0;
		public AudioUnit GetNodeInfo (int node) => _units[node];
		public int Initialize () => 0;
		public int Start () => 0;
		public int Stop () => 0;
	}
}

namespace AudioToolbox
{
	public class MusicPlayer
	{
	}
}
