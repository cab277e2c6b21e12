/*
 * Saves a collection of NAudio MIDI events to a file.
 */
using NAudio.Midi;

namespace PianoCompanion.Engine.Midi {
	public sealed class MidiService {
		public static void ExportMidi (string path, MidiEventCollection events)
		{
			MidiFile.Export (path, events);
		}
	}
}
