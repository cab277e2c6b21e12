using Xunit;

namespace PianoCompanion.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsTheMainMenuCells()
		{
			var screen = AppHost.Start();

			Assert.Contains("[MainMenuCell] Chords Dictionary", screen);
			Assert.Contains("[MainMenuCell] Scales Dictionary", screen);
			Assert.Contains("[MainMenuCell] Reverse Chord Lookup", screen);
			Assert.Contains("[MainMenuCell] Share", screen);
		}
	}
}
