/*
 * Checks the chord progression editor: it opens empty, patterns fill the track on the key's root,
 * and changing the key re-spells the chords. It also covers dragging chords, their colour by kind,
 * tempo steps within bounds, and copy repeating chords, including on a one-chord or empty track.
 * The track is read both from the screen text and directly from TrackManager.Track.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Foundation;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using PianoCompanion.Screens.ChordProgression;
using UIKit;
using Xunit;

namespace PianoCompanion.Tests
{
	public class ProgressionEditorTests
	{
		static string Open()
		{
			AppHost.Start();
			return TextHost.Execute("tap Chord Progressions");
		}

		static string Fill(string pattern)
		{
			TextHost.Execute("tap Patterns");
			return TextHost.Execute("tap " + pattern);
		}

		static ChordProgressionSplitView Split => (ChordProgressionSplitView)((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).TopViewController;

		// The track's chords as the editor shows them, in order.
		internal static string Chords(string screen) =>
			string.Join(" ", Regex.Matches(screen, @"\[TrackCollectionCell\][^\n]*\n\s+\[UILabel\] (\S+)").Select(m => m.Groups[1].Value));

		/// <summary>
		/// Flattens a view tree depth-first, each view before its subviews.
		/// </summary>
		static IEnumerable<UIView> Views(UIView view) => new[] { view }.Concat(view.Subviews.SelectMany(Views));

		// The colour of each chord in the track, as red,green,blue.
		static IEnumerable<string> Colours()
		{
			// Takes the first collection view in the tree as the track.
			var track = Views(Split.View).OfType<UICollectionView>().First();
			// Colour channels are scaled to 0–255 and rounded, giving e.g. "90,150,90".
			return Enumerable.Range(0, TrackManager.Track.Count).Select(i => track.CellForItem(NSIndexPath.FromItemSection(i, 0)).BackgroundColor.CGColor)
				.Select(c => string.Join(",", new[] { c.Red, c.Green, c.Blue }.Select(v => (int)Math.Round((double)v * 255))));
		}

		[Fact]
		public void EditorOpensEmptyWithItsToolsAndAChordOpensItsItemScreen()
		{
			var screen = Open();
			Assert.Contains("[UILabel] Key: C Major · Tempo: 120", screen);
			Assert.Matches(@"\[UIButton\] Patterns\s+\[UIButton\] Key\s+\[UIButton\] Tempo\s+\[UIButton\] Copy", screen);
			Assert.Equal("", Chords(screen));

			Fill("I–IV–V–I");
			TextHost.Execute("tap F");
			// Tapping a chord opens its item screen on the right and moves the track position to
			// it: F is index 1.
			Assert.IsType<TrackItemInfo>(Split.RightViewController);
			Assert.Equal(1, TrackManager.Track.Position.Index);
		}

		[Fact]
		public void PatternsListEachInItsModeAndFillTheTrackOnTheKeysRoot()
		{
			Open();
			var patterns = TextHost.Execute("tap Patterns");
			Assert.Matches(@"\[Section\] In C Ionian\n(.*\n){13}.*\[Section\] In C Aeolian\n(.*\n){12}.*\[Section\] In C Dorian\n(.*\n){4}.*\[Section\] In C Lydian\n", patterns);
			Assert.Equal(31, Regex.Matches(patterns, @"\[UITableViewCell\] \S+: ").Count);
			Assert.Equal("C F G C", Chords(TextHost.Execute("tap I–IV–V–I")));
			Assert.Equal("Cm Fm Gm Cm", Chords(Fill("i–iv–v–i: Cm Fm Gm Cm")));
			// Each chord takes the colour of its kind: minor, neither (diminished), major.
			Fill("i–ii°–VI–v: Cm Ddim A♭ Gm");
			Assert.Equal(new[] { "90,150,90", "150,100,60", "60,110,170", "90,150,90" }, Colours());

			TextHost.Execute("tap Key");
			TextHost.Execute("tap A");
			// After the key changes to A, the patterns are spelled on A.
			Assert.Equal("Am Bm Em Am", Chords(Fill("i–ii–v–i: Am Bm Em Am")));
		}

		[Fact]
		public void KeyReSpellsTheChords()
		{
			Open();
			Fill("I–IV–V–I");
			Assert.Contains("[UITableViewCell] C | ✓", TextHost.Execute("tap Key"));
			var screen = TextHost.Execute("tap G");
			Assert.Equal("G C D G", Chords(screen));
			Assert.Contains("Key: G Major", screen);
			TextHost.Execute("tap Key");
			Assert.Contains("Key: E♭ Major", TextHost.Execute("tap E♭"));
			TextHost.Execute("tap Key");
			Assert.Equal("D♭ G♭ A♭ D♭", Chords(TextHost.Execute("tap D♭")));
			// The pattern list follows the key too, spelling with flats for D♭ and with sharps for
			// F♯, down to B♯dim.
			Assert.Contains("I–IV–V–I: D♭ G♭ A♭ D♭\n", TextHost.Execute("tap Patterns"));
			TextHost.Execute("back");
			TextHost.Execute("tap Key");
			Assert.Equal("F♯ B C♯ F♯", Chords(TextHost.Execute("tap F♯")));
			Assert.Contains("I–II–I–iv°: F♯ G♯ F♯ B♯dim\n", TextHost.Execute("tap Patterns"));
		}

		[Fact]
		public void DraggingAChordReordersTheTrack()
		{
			Open();
			Fill("I–IV–V–I");
			// Dragging G onto the first C puts G first and shifts the rest, and the model changes
			// along with the screen.
			Assert.Equal("G C F C", Chords(TextHost.Execute("drag G C")));
			Assert.Equal("G C F C", string.Join(" ", TrackManager.Track.Items.Select(i => i.Chord.FullName)));
		}

		[Fact]
		public void TempoStepsByFourWithinTheTrackBoundsAndIsKept()
		{
			Open();
			TextHost.Execute("tap Tempo");
			// Each + raises the tempo by 4, from 120 to 124; after 31 more taps it is held at the
			// maximum.
			Assert.Contains("[UILabel] 124", TextHost.Execute("tap +"));
			for (int i = 0; i < 31; i++)
				TextHost.Execute("tap +");
			Assert.Contains("[UILabel] " + Track.MAX_TEMPO, TextHost.Execute("show"));
			Assert.Contains("Tempo: " + Track.MAX_TEMPO, TextHost.Execute("back"));
			// Setting the tempo directly is clamped too: 1 becomes the minimum.
			Assert.Equal(Track.MIN_TEMPO, new Track { Tempo = 1 }.Tempo);
		}

		[Fact]
		public void CopyRepeatsTheFirstOrLastChords()
		{
			Open();
			Fill("I–IV–V–I");
			TextHost.Execute("tap Copy");
			TextHost.Execute("tap From last");
			TextHost.Execute("tap + #1");
			var screen = TextHost.Execute("tap + #2");
			Assert.Contains("[UITableViewCell] Percentage\n      [UILabel] 1%\n", screen);
			// With From last, these settings append the last two chords twice.
			Assert.Equal("C F G C G C G C", Chords(TextHost.Execute("tap Copy chords")));

			TextHost.Execute("tap Copy");
			TextHost.Execute("tap + #1");
			// A second copy appends the first two chords, C F.
			Assert.Equal("C F G C G C G C C F", Chords(TextHost.Execute("tap Copy chords")));
		}

		[Fact]
		public void OneChordCopiesWholeAndTheLastRemovedLeavesAnEmptyTrack()
		{
			Open();
			Fill("I–IV–V–I");
			// Removing the first item three times leaves only the final C.
			foreach (var i in Enumerable.Range(0, 3))
				TrackManager.Track.removeItem(0);
			var screen = TextHost.Execute("tap Copy");
			// With one chord the percentage label is blank and Chords shows 1, and copying doubles
			// the chord.
			Assert.Contains("[UITableViewCell] Percentage\n      [UILabel]\n", screen);
			Assert.Contains("[UITableViewCellEx] Chords\n      [UILabel] 1\n", TextHost.Execute("tap + #1"));
			Assert.Equal("C C", Chords(TextHost.Execute("tap Copy chords")));

			TextHost.Execute("tap C");
			TrackManager.Track.removeItem(1);
			TrackManager.Track.removeItem(0);
			screen = TextHost.Execute("show");
			Assert.DoesNotContain("!", screen);
			Assert.Equal("", Chords(screen));
			// Emptying the track while its item is open leaves no current item and closes the
			// right pane.
			Assert.Equal((0, null), (TrackManager.Track.Count, TrackManager.Track.TrackItem));
			Assert.Null(Split.RightViewController);
			TextHost.Execute("tap Copy");
			screen = TextHost.Execute("tap Copy chords");
			// Copying on an empty track adds nothing and prints no "! " line.
			Assert.DoesNotContain("! ", screen);
			Assert.Equal("", Chords(screen));
		}
	}
}
