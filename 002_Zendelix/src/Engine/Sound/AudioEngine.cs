/*
 * The app's audio engine: the player the screens play through (the app sets it when it creates
 * one), stopped and started again around a return from the background.
 */
using PianoCompanion.Engine.Services;

namespace Zendelix.Engine.Sound
{
	public sealed class SongSettings
	{
		public int Tempo { get; set; } = 120;

		public int Octave { get; set; } = 4;
	}

	public static class AudioEngine
	{
		public static Player Player { get; set; }

		public static SongSettings SongSettingsDefault { get; } = new SongSettings();

		public static SongSettings Settings { get; private set; } = SongSettingsDefault;

		public static string[] Notes { get; private set; } = NotationHelper.Notes;

		public static void ShutdownStop()
		{
			if (Player == null)
				return;
			Player.Stop();
			Player.StopEngine();
		}

		public static void Init(SongSettings settings, string[] notes)
		{
			Settings = settings;
			Notes = notes;
			if (Player != null)
				Player.Init();
		}
	}

	public static class NotationHelper
	{
		public static string[] Notes { get; } = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
	}
}
