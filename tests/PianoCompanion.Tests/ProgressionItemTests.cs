using System;
using System.Linq;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using UIKit;
using Xunit;
using Zendelix.Services;

namespace PianoCompanion.Tests
{
	public class ProgressionItemTests
	{
		/// <summary>
		/// ScaleTable ids count from 1, hence id - 1; Key(1, Semitone.C) gives the key whose chords
		/// the last test lists as C Dm Em F G Am Bdim.
		/// </summary>
		static Scale Key(int id, Semitone root) => ScaleTable.Scales.ElementAt(id - 1).At(root);

		/// <summary>
		/// Finds the chord by name among the chords of from, or of key when from is null, asks for
		/// suggestions relative to key and joins the names of one section. A different from lets a
		/// chord outside the key be tried, as with D♭ in C.
		/// </summary>
		static string Suggested(string chord, Scale key, int section = 0, Scale from = null) =>
			string.Join(" ", ChordService.Suggest(ChordService.KeyChords(from ?? key).First(c => c.Name == chord), key)[section].Chords.Select(c => c.Name));

		// The editor on a track of I IV V I in the key (C: C F G C).
		static string Open(string key = null)
		{
			// Restarts the app, so each test begins on a fresh editor; the key is picked before
			// the pattern so the pattern's chords come out in that key.
			AppHost.Start();
			TextHost.Execute("tap Chord Progressions");
			if (key != null)
			{
				TextHost.Execute("tap Key");
				TextHost.Execute("tap " + key);
			}
			TextHost.Execute("tap Patterns");
			return TextHost.Execute("tap I–IV–V–I");
		}

		static string TrackChords() => string.Join(" ", TrackManager.Track.Items.Select(i => i.Item.Chord.Name));

		[Fact]
		public void ItemScreenSuggestsChordsThatReplaceTheItemsChordAndEditChordRemovesIt()
		{
			Open();
			// Tapping a track chord opens its item screen; the suggestions come in the order
			// Suggested gives for F in C: G, C, Dm, Bdim.
			var screen = TextHost.Execute("tap F");
			Assert.Contains("[UILabel] After F\n", screen);
			Assert.Contains("[StaffView] F A C\n", screen);
			Assert.Matches("After F\n(.*\n){2}.*G\n(.*\n){2}.*C\n(.*\n){2}.*Dm\n(.*\n){2}.*Bdim\n", screen);
			// Choosing a suggestion replaces the item in place, so only the second chord changes.
			Assert.Contains("After Dm", TextHost.Execute("tap Dm"));
			Assert.Equal("C Dm G C", TrackChords());

			// Addresses the second element labelled G on the screen; for the track's chord this
			// opens Edit Chord.
			Assert.StartsWith("Edit Chord\n", TextHost.Execute("tap G#2"));
			screen = TextHost.Execute("tap View Suggestions");
			// View Suggestions lists chord types on the item's root: G7 is offered, G9 is not.
			Assert.Contains("[UILabel] G chords\n", screen);
			Assert.Contains("G7\n", screen);
			Assert.DoesNotContain("G9\n", screen);
			Assert.Contains("[StaffView] G B D F\n", TextHost.Execute("tap G7"));
			Assert.Equal("C Dm G7 C", TrackChords());

			TextHost.Execute("tap G7#2");
			// Removing the item drops it from the track and leaves the item screen, so no
			// suggester is printed any more.
			screen = TextHost.Execute("tap Remove from Track");
			Assert.Equal("C Dm C", TrackChords());
			Assert.DoesNotContain("ChordSuggester", screen);
		}

		[Fact]
		public void DetailsSetNoteLengthAndCountAndTheAccidentalAndTheChartPicksAChord()
		{
			// In F the IV is B♭, the second item.
			Open("F");
			TextHost.Execute("tap B♭");
			// The first + raises the note length, which the item stores as Measure.NoteCount (2);
			// the second + ('+#2') raises the value shown under Note count, stored as Repeats.
			var screen = TextHost.Execute("tap +");
			Assert.Matches("Note length .*\n *.UILabel. 3\n(.*\n){3}.*Note count\n *.UILabel. 1\n", screen);
			Assert.Equal(2, TrackManager.Track.Items[1].Measure.NoteCount);
			screen = TextHost.Execute("tap +#2");
			Assert.Matches("Note length .*\n *.UILabel. 3\n(.*\n){3}.*Note count\n *.UILabel. 2\n", screen);
			Assert.Equal((2, 2), (TrackManager.Track.Items[1].Measure.NoteCount, TrackManager.Track.Items[1].Repeats));
			// Sharpening respells the B♭ chord as A♯, so its third and fifth become C𝄪 and E♯ to
			// keep one letter per note.
			screen = TextHost.Execute("tap ♯");
			Assert.Contains("[Section] ♯\n", screen);
			Assert.Contains("[UILabel] A♯\n", screen);
			Assert.Contains("[StaffView] A♯ C𝄪 E♯\n", screen);
			Assert.Equal(ChordAccidentalChangeEnum.Sharp, TrackManager.Track.Items[1].ChordAccidentalChange);
			// Picking a chord from the chart replaces the item's chord, giving F C C F.
			TextHost.Execute("tap Chart");
			TextHost.Execute("tap C | C E G");
			Assert.Equal("F C C F", TrackChords());
		}

		[Fact]
		public void ACopyHasAChordOfItsOwn()
		{
			Open("F");
			// Uses FullName so the sharpened copy prints as A♯.
			string names() => string.Join(" ", TrackManager.Track.Items.Select(i => i.Chord.FullName));
			TextHost.Execute("tap Copy");
			TextHost.Execute("tap + #1");
			TextHost.Execute("tap Copy chords");
			TextHost.Execute("tap B♭#2");
			// Sharpening the copied B♭ changes only that item; the original keeps B♭.
			TextHost.Execute("tap ♯");
			Assert.Equal("F B♭ C F F A♯", names());
			TextHost.Execute("tap A♯#2");
			TextHost.Execute("tap Remove from Track");
			Assert.Equal("F B♭ C F F", names());
			// Five distinct chord values for five items, even with F three times, so no two items
			// hold the same chord.
			Assert.Equal(5, TrackManager.Track.Items.Select(i => i.Item.Chord).Distinct().Count());
		}

		[Fact]
		public void RemovingTheLastChordLeavesAnEmptyTrack()
		{
			Open();
			// Each pass opens the first item and removes it through Edit Chord, until the track is
			// empty.
			while (TrackManager.Track.Items.Count > 0)
			{
				var chord = TrackManager.Track.Items[0].Item.Chord.Name;
				TextHost.Execute("tap " + chord);
				// One more than the number of track cells with the same name, to address the
				// element printed after those cells.
				var pastTheTrack = "#" + (TrackManager.Track.Items.Count(i => i.Item.Chord.Name == chord) + 1);
				// Both screens are checked together for lines starting with '! ', the error print
				// these tests look for.
				Assert.DoesNotContain("! ", TextHost.Execute("tap " + chord + pastTheTrack) + TextHost.Execute("tap Remove from Track"));
			}
			Assert.Empty(TrackManager.Track.Items);
			// An empty track prints no track cells at all.
			Assert.DoesNotContain("TrackCollectionCell", TextHost.Execute("show"));
		}

		[Fact]
		public void ScaleOfAnItemAndCommonChordsOfAScaleChangeTheItem()
		{
			Open();
			TextHost.Execute("tap F");
			// The item screen's scale button starts as 'Scale: none'.
			var screen = TextHost.Execute("tap Scale: none");
			Assert.Contains("Scale of F\n", screen);
			// 'off' and '+' set the Reverse flag and raise the Octave to 5, as the asserts below
			// confirm.
			TextHost.Execute("tap off");
			TextHost.Execute("tap +");
			screen = TextHost.Execute("tap F Lydian");
			Assert.Equal("C F Lydian G C", TrackChords());
			// Choosing a scale turns the item into a TrackItemScale in the same position.
			var item = Assert.IsType<TrackItemScale>(TrackManager.Track.Items[1]);
			Assert.True(item.Reverse);
			Assert.Equal(5, item.Octave);
			Assert.Contains("[StaffView] F G A B C D E\n", screen);
			Assert.Contains("Scale: F Lydian\n", screen);
			// The scale item is second, so it starts after the first chord's 0.5 s; 77 is one
			// octave above the F (65) the song tests play, matching octave 5.
			Assert.Contains("♪ on 77 100 at 0.500s\n", TextHost.Execute("tap Play"));
			TextHost.Execute("tap Stop");

			TextHost.Execute("tap Common chords");
			TextHost.Execute("tap Cancel");
			TextHost.Execute("tap G");
			// For a chord item the common chords come from the track's key, C Major.
			screen = TextHost.Execute("tap Common chords");
			Assert.Contains("[Section] Common chords of C Major\n    [UITableViewCell] C\n    [UITableViewCell] Dm\n    [UITableViewCell] Em\n", screen);
			Assert.Matches(@"Last scales\n[\s\S]*\[UIButton\] Major\n\s+\[UIButton\] Lydian\n", TextHost.Execute("tap Last scales"));
			// Picking Lydian from Last scales changes the list; the test waits 200 ms before
			// printing the screen again.
			TextHost.Execute("tap Lydian");
			System.Threading.Thread.Sleep(200);
			// The list now shows F Lydian, the scale chosen earlier, not C Lydian.
			Assert.Contains("[Section] Common chords of F Lydian\n", TextHost.Execute("show"));
			// Choosing Em from the list replaces the G item and returns to the suggestions for Em.
			screen = TextHost.Execute("tap Em#2");
			Assert.Equal("C F Lydian Em C", TrackChords());
			Assert.DoesNotContain("Common chords of", screen);
			Assert.Contains("[UILabel] After Em\n", screen);
			// Changing the key transposes every item, the scale item too: C to D is up two
			// semitones, so F Lydian becomes G Lydian and Em becomes F♯m.
			TextHost.Execute("tap Key");
			TextHost.Execute("tap D");
			Assert.Equal("D G Lydian F♯m D", TrackChords());
		}

		[Fact]
		public void TheSuggestionsAndCommonChordsNameAKeysChordsAsTheKeyWritesThem()
		{
			// In D♭ the chords are spelled with flats (G♭, B♭m), while the headings write the key
			// as 'Db'.
			Open("D♭");
			Assert.Matches(@"In Db Major(\n.*){3} Fm(\n.*){3} G♭(\n.*){3} B♭m\n", TextHost.Execute("tap G♭"));
			Assert.Contains("[Section] Common chords of Db Major\n    [UITableViewCell] D♭\n    [UITableViewCell] E♭m\n    [UITableViewCell] Fm\n    [UITableViewCell] G♭\n", TextHost.Execute("tap Common chords"));
		}

		[Fact]
		public void SuggestionsFollowTheDegreeOfTheChordInTheKey()
		{
			AppHost.Start();
			// The triads of C major, in degree order.
			Assert.Equal("C Dm Em F G Am Bdim", string.Join(" ", ChordService.KeyChords(Key(1, Semitone.C)).Select(c => c.Name)));
			// F is IV in C; its first section is G C Dm Bdim.
			Assert.Equal("G C Dm Bdim", Suggested("F", Key(1, Semitone.C)));
			Assert.Equal("F G Am Dm Em", Suggested("C", Key(1, Semitone.C)));
			// Section 1 holds a second, shorter group for the same chord.
			Assert.Equal("C Bdim", Suggested("C", Key(1, Semitone.C), 1));
			Assert.Equal("C Am", Suggested("G", Key(1, Semitone.C)));
			// Am is ii in G, so its suggestions follow that degree, giving D and F♯dim rather than
			// the ones Am gets in C.
			Assert.Equal("D F♯dim", Suggested("Am", Key(1, Semitone.G)));
			// Key(2, A) is spelled A B C D E F G (see ScalesTests); there C is the third degree
			// and gets F Dm.
			Assert.Equal("F Dm", Suggested("C", Key(2, Semitone.A)));
			// D♭ is taken from D♭ major but suggested against the key of C.
			Assert.Equal("C G", Suggested("D♭", Key(1, Semitone.C), 0, Key(1, Semitone.DFlat)));
			// Scale 15 on C has five notes (C E♭ F G B♭), and Suggest returns no sections for it.
			Assert.Empty(ChordService.Suggest(ChordService.KeyChords(Key(1, Semitone.C))[0], Key(15, Semitone.C)));
		}
	}
}
