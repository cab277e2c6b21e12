/*
 * Tests of the circle of fifths screen: the order in which its keys are drawn, hit testing of
 * touches on the wheel, the single or double accidental names, and the mapping from segment to key
 * in CircleOfFifhtsView.SelectedEventArgs. A touch goes through TextHost as a touch at view
 * coordinates followed by a release. The dump returned after the release is checked for the chosen
 * key's section and scale row.
 */
using System;
using System.Linq;
using PianoCompanion.Controls;
using UIKit;
using Xunit;

namespace PianoCompanion.Tests
{
	public class CircleOfFifthsTests
	{
		// The circle's view is a 380-pt square, its centre at (190, 190); the inner (minor) ring spans 95 to 160 from it, the outer (major) 160 to 180.
		static string Open()
		{
			AppHost.Start();
			return TextHost.Execute("tap Circle of Fifths & Fourths");
		}

		static string Touch(int x, int y)
		{
			// The release, not the touch, returns the screen that the callers inspect.
			TextHost.Execute($"touch CircleOfFifhtsView {x} {y}");
			return TextHost.Execute("release");
		}

		[Fact]
		public void TheCircleShowsTwelveMajorAndTwelveMinorKeys()
		{
			var screen = Open();

			Assert.Contains("[CircleOfFifhtsView] Fifths C Am G Em D Bm A F♯m E C♯m B G♯m F♯ E♭m D♭ B♭m A♭ Fm E♭ Cm B♭ Gm F Dm\n", screen);
		}

		[Fact]
		public void TouchingAKeyAnywhereOnTheWheelShowsItsScale()
		{
			Open();

			// (195, 20) lies about 170 pt from the centre, in the outer ring near the top, which
			// is C major. (240, 36) is about 162 pt out and right of the top, which is G.
			var screen = Touch(195, 20);
			Assert.Contains("[Section] C Major\n", screen);
			Assert.Contains("[UITableViewCell] C D E F G A B\n", screen);
			screen = Touch(240, 36);
			Assert.Contains("[Section] G Major\n", screen);
			Assert.Contains("[UITableViewCell] G A B C D E F♯\n", screen);
			// (185, 76) is about 114 pt out, in the inner ring at the top, which is A minor, so
			// its row is A B C D E F G.
			screen = Touch(185, 76);
			Assert.Contains("[UITableViewCell] A B C D E F G\n", screen);
			// Three o'clock is A major and nine o'clock is E♭ major.
			Assert.Contains("[UITableViewCell] A B C♯ D E F♯ G♯\n", Touch(360, 190));
			Assert.Contains("[UITableViewCell] E♭ F G A♭ B♭ C D\n", Touch(20, 190));
		}

		[Fact]
		public void TheOptionsSwitchSingleAndDoubleNames()
		{
			Open();
			TextHost.Execute("tap Action");
			var screen = TextHost.Execute("tap Double accidentals");

			Assert.Contains(" B/C♭ G♯m/A♭m F♯/G♭ E♭m/D♯m D♭/C♯ B♭m/A♯m A♭ ", screen);
			TextHost.Execute("tap Action");
			screen = TextHost.Execute("tap Single accidentals");
			Assert.Contains(" B G♯m F♯ E♭m D♭ B♭m A♭ ", screen);
		}

		[Fact]
		public void TouchesOffTheRingsSelectNothing()
		{
			var screen = Open();
			// The centre lies inside the inner ring and (190, 5) is 185 pt out, past the outer
			// ring, so neither selects a key.
			Assert.DoesNotContain("[Section]", Touch(190, 190));
			Assert.DoesNotContain("[Section]", Touch(190, 5));

			Touch(195, 20);
			// A touch off the rings keeps the earlier C major as the only Major section, even at
			// the corner (370, 370).
			screen = Touch(190, 190);
			Assert.Single(screen.Split('\n'), l => l.Contains("[Section] ") && l.Contains("Major"));
			Assert.Contains("[Section] C Major\n", Touch(370, 370));
		}

		[Fact]
		public void EachSegmentMapsToItsKey()
		{
			var majors = new[] { "C", "G", "D", "A", "E", "B", "F#", "Db", "Ab", "Eb", "Bb", "F" };
			var minors = new[] { "A", "E", "B", "F#", "C#", "G#", "Eb", "Bb", "F", "C", "G", "D" };
			// Each key spans two of 24 segments, which run backwards from 22. Step 0 (C) is
			// segments 22 and 21, and step 1 (G) is 20 and 19. Minor segments are the same numbers
			// offset by 36, and the root of a minor segment is the relative minor.
			for (int step = 0; step < 12; step++)
				foreach (var segment in new[] { (22 - 2 * step + 24) % 24, (21 - 2 * step + 24) % 24 })
				{
					var major = new CircleOfFifhtsView.SelectedEventArgs(segment);
					var minor = new CircleOfFifhtsView.SelectedEventArgs(36 + segment);
					Assert.True(major.IsMajor && !minor.IsMajor);
					Assert.Equal(majors[step], major.Root.Name);
					Assert.Equal(minors[step], minor.Root.Name);
				}
			// Segment -1 has no root, which is the case where nothing is selected.
			Assert.Null(new CircleOfFifhtsView.SelectedEventArgs(-1).Root);
		}
	}
}
