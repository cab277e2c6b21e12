/*
 * Opens the practice of C major from the scales dictionary and checks its settings screen and what
 * practice plays. Sound lines carry times; note 37 at velocity 63 is the metronome, sounding next
 * to scale notes at 127.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UIKit;
using Xunit;

namespace PianoCompanion.Tests
{
	public class PracticeTests
	{
		static string Open()
		{
			AppHost.Start(AppHost.NewDataFolder());
			TextHost.Execute("tap Scales Dictionary");
			TextHost.Execute("tap Major | C D E F G A B");
			return TextHost.Execute("tap Practice");
		}

		[Fact]
		public void PracticeSettingsAreKeptWithinBoundsAndPlayed()
		{
			var sound = Open();
			// Without legato each scale note ends at 0.250 s, before the next one starts at 0.500
			// s.
			Assert.StartsWith("♪ on 37 63 at 0.000s\n♪ on 60 127 at 0.000s\n♪ off 37 at 0.125s\n♪ off 60 at 0.250s\n♪ on 37 63 at 0.500s\n♪ on 62 127 at 0.500s\n", sound);

			var screen = TextHost.Execute("tap Practice settings");
			Assert.Matches(@"\] Tempo\s+\[UILabel\] 120\s[\s\S]*\] Octave\s+\[UILabel\] 5\s[\s\S]*\] Measures\s+\[UILabel\] 1\s[\s\S]*Legato \| off", screen);
			TextHost.Execute("tap +");
			TextHost.Execute("tap + #2");
			// Four taps on the third + leave measures at 4, so that setting stops there.
			foreach (var i in Enumerable.Range(0, 4))
				screen = TextHost.Execute("tap + #3");
			screen = TextHost.Execute("tap Legato");
			Assert.Matches(@"\] Tempo\s+\[UILabel\] 121\s[\s\S]*\] Octave\s+\[UILabel\] 6\s[\s\S]*\] Measures\s+\[UILabel\] 4\s[\s\S]*Legato \| on", screen);

			TextHost.Execute("tap Scale: Major");
			Assert.Contains("[UITableViewCell] Scale: Dorian\n", TextHost.Execute("tap C Dorian"));
			TextHost.Execute("back");
			sound = TextHost.Execute("tap Practice");
			// With legato each note ends as the next starts, 0.496 s apart, close to 60 / 121 s at
			// tempo 121; octave 6 starts on 72.
			Assert.StartsWith("♪ on 72 127 at 0.000s\n♪ off 72 at 0.496s\n♪ on 74 127 at 0.496s\n♪ off 74 at 0.992s\n♪ on 76 127", string.Join("\n", sound.Split('\n').Where(l => !l.Contains(" 37 "))));
			Assert.Equal(4 * 14 + 1, Regex.Matches(sound, @"♪ on (?!37 )").Count);
			Assert.Equal(4 * 14 + 4, Regex.Matches(sound, "♪ on 37 63 ").Count);
		}

		[Fact]
		public void GlissandoSlidesBetweenTheNotesAndTheMetronomeIsSilentAtZero()
		{
			Open();
			TextHost.Execute("tap Practice settings");
			TextHost.Execute("tap Glissando");
			for (int i = 0; i < 50; i++)
				TextHost.Execute("tap − #8");
			Assert.Matches(@"\] Metronome\s+\[UILabel\] 0\s", TextHost.Execute("show"));
			TextHost.Execute("back");
			var sound = TextHost.Execute("tap Practice");
			// Glissando fills the gap after each note: 61 sounds from 0.375 s until 62 starts at
			// 0.500 s.
			Assert.StartsWith("♪ on 60 127 at 0.000s\n♪ off 60 at 0.250s\n♪ on 61 127 at 0.375s\n♪ off 61 at 0.500s\n♪ on 62 127 at 0.500s\n", sound);
			Assert.Contains("♪ on 66 127 at 1.875s\n♪ off 66 at 2.000s\n♪ on 67 127 at 2.000s\n", sound);
			Assert.DoesNotContain("♪ on 37 ", sound);
		}
	}
}
