/*
 * The app's audio engine: the player the screens play through (PianoSounds.Player, set when the
 * app creates one), stopped and started again around a return from the background.
 */
using PianoCompanion.Controls;

namespace Zendelix.Engine.Sound
{
	public sealed class SongSettings
	{
		public int Tempo { get; set; } = 120;

		public int Octave { get; set; } = 4;
	}

	public static class AudioEngine
	{
		public static SongSettings SongSettingsDefault { get; } = new SongSettings();

		public static SongSettings Settings { get; private set; } = SongSettingsDefault;

		public static string[] Notes { get; private set; } = NotationHelper.Notes;

		public static void ShutdownStop()
		{
			if (PianoSounds.Player == null)
				return;
			PianoSounds.Player.Stop();
			PianoSounds.Player.StopEngine();
		}

		public static void Init(SongSettings settings, string[] notes)
		{
			Settings = settings;
			Notes = notes;
			if (PianoSounds.Player != null)
				PianoSounds.Player.Init();
		}
	}

	public static class NotationHelper
	{
		public static string[] Notes { get; } = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
	}
}
