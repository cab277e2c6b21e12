/*
 * The app's audio engine: the player the screens play through (registered in the Container at the
 * start), stopped and started again around a return from the background.
 */
using PianoCompanion.Engine.Services;
using Zendelix.Services;

namespace Zendelix.Engine.Sound
{
	public sealed class SongSettings
	{
	}

	public static class AudioEngine
	{
		public static SongSettings SongSettingsDefault { get; } = new SongSettings();

		public static void ShutdownStop()
		{
			var player = Container.Resolve<Player>();
			player.Stop();
			player.StopEngine();
		}

		public static void Init(SongSettings settings, string[] notes)
		{
			Container.Resolve<Player>().Init();
		}
	}

	public static class NotationHelper
	{
		public static string[] Notes { get; } = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
	}
}
