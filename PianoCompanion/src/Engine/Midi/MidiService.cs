using NAudio.Midi;

namespace PianoCompanion.Engine.Midi {
	public sealed class MidiService {
		public static void ExportMidi (string path, MidiEventCollection em)
		{
			MidiFile.Export (path, em);
		}
	}
}
