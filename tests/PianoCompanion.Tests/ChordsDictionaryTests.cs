/*
 * Tests of the chords dictionary screen, run end to end through TextHost: each test starts the app
 * with AppHost, sends text commands such as "tap …", "type …" and "back", and checks the text dump
 * of the screen that each command returns. Calling Open with no folder gives the app a new data
 * folder. Passing the same folder twice restarts the app on the data it stored, which is how the
 * tests check the saved root, filter, recent chords and libraries. Some tests skip the UI and read
 * ChordService or Settings from Zendelix.Services.Container.Instance, always after AppHost.Start.
 * Tests run one at a time because they share the environment variable, the container and the key
 * window.
 */
using System;
using System.IO;
using System.Linq;
using PianoCompanion.Engine.Services;
using UIKit;
using Xunit;

namespace PianoCompanion.Tests
{
	public class ChordsDictionaryTests
	{
		/// <summary>
		/// With data null, AppHost.Start makes a fresh folder, so state left by another test is not
		/// seen here.
		/// </summary>
		static string Open(string data = null)
		{
			AppHost.Start(data);
			return TextHost.Execute("tap Chords Dictionary");
		}

		[Fact]
		public void OpensOnTheSavedRootWithTheFirstChordShownAndItsTitleFromTheStringsTable()
		{
			var screen = Open();

			Assert.Contains("[UIButton] C", screen);
			// A row reads name, then " | ", then its notes, and "✓" marks the chord shown in the
			// details, here the first chord for root C.
			Assert.Contains("[UITableViewCell] C ✓ | C E G", screen);
			Assert.Contains("[UITableViewCell] Name: C (C major)", screen);
			Assert.StartsWith("Chords Dictionary\n", screen);
			Assert.Contains("[UINavigationBar] Chords Dictionary\n", screen);
			Assert.Contains("[UIBarButtonItem] Find chord\n", screen);
		}

		[Fact]
		public void ChosenRootReachesTheListAndIsRemembered()
		{
			var data = AppHost.NewDataFolder();
			Open(data);
			// The root button shows the current root "C": tapping it and then "E" picks the new
			// root.
			TextHost.Execute("tap C");
			var screen = TextHost.Execute("tap E");

			Assert.Contains("[UITableViewCell] E ✓ | E G♯ B", screen);
			Assert.Contains("[UITableViewCell] Em | E G B", screen);
			Assert.Contains("[UITableViewCell] E7 | E G♯ B D", screen);
			// Reopening on the same folder restarts the app, so the button reading E proves the
			// root was stored.
			Assert.Contains("[UIButton] E", Open(data));
		}

		[Fact]
		public void FilterNarrowsTheListAndIsSaved()
		{
			var data = AppHost.NewDataFolder();
			Open(data);
			var screen = TextHost.Execute("tap 7th");

			Assert.Contains("[UITableViewCell] C7 ✓ | C E G B♭", screen);
			// The trailing newline anchors the match, so only the plain C major row "C E G" is
			// excluded and C7's "C E G B♭" does not trip it.
			Assert.DoesNotContain("| C E G\n", screen);
			// C9 belongs to the 9th filter, so its absence shows the filter hides the other
			// families.
			Assert.DoesNotContain("C9 |", screen);
			// After a restart the brackets still mark 7th as the selected segment.
			Assert.Contains("[UISegmentedControl] All Major Minor Dim Aug [7th] 9th 11th 13th", Open(data));
		}

		[Fact]
		public void SelectedChordShowsItsDetailsKeysAndStaff()
		{
			Open();
			var screen = TextHost.Execute("tap Cm7");

			Assert.Contains("Name: Cm7 (C minor seventh)", screen);
			Assert.Contains("Notes: C E♭ G B♭", screen);
			Assert.Contains("Degrees: 1 ♭3 5 ♭7", screen);
			Assert.Contains("Group: Sevenths", screen);
			// The keyboard is the text between the piano and the staff in the dump. Its 37 keys
			// run from C, so key k is selected exactly when k % 12 is 0, 3, 7 or 10 (C, E♭, G,
			// B♭); for example key 15 gives 3, which is E♭.
			var keyboard = screen.Substring(screen.IndexOf("[VCPiano]"), screen.IndexOf("[VCStaff]") - screen.IndexOf("[VCPiano]"));
			var keys = keyboard.Split('\n').Where(l => l.Contains("[PianoKey]")).ToList();
			Assert.Equal(37, keys.Count);
			for (int k = 0; k < keys.Count; k++)
				Assert.Equal(new[] { 0, 3, 7, 10 }.Contains(k % 12), keys[k].EndsWith("(selected)"));
			// The root C falls on keys 0, 12, 24 and 36, so four selected keys carry the root
			// image.
			Assert.Equal(4, keys.Count(l => l.Contains("Root") && l.EndsWith("(selected)")));
			// The staff gets each note as letter/octave with a flag, and the last note carries 0
			// where the others carry 1.
			Assert.Contains("[StaffWebView] var chordNotes = {\"C/4\": 1, \"Eb/4\": 1, \"G/4\": 1, \"Bb/4\": 0, };", screen);

			// A chord handed in by the chooser is the one the change reports, not the selected one.
			var chords = (Screens.Chords)((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).TopViewController;
			Chord shown = null;
			chords.ChordChanged += (s, e) => shown = e.Chord;
			// Sevenths for root 0 begin with C7 (see FilterModesPickTheirFamilies), so C7 must be
			// the chord reported.
			chords.ShowChordInfo(Zendelix.Services.Container.Instance.Get<ChordService>().GetChords(0, ChordsFilterMode.Sevenths)[0], false);
			Assert.Equal("C7", shown.Name);
		}

		[Fact]
		public void PlaySoundsTheChordFromC4()
		{
			Open();
			var screen = TextHost.Execute("tap Play");

			// 60, 64 and 67 are the MIDI numbers of C4, E4 and G4, and StartsWith requires them to
			// sound in that order.
			Assert.StartsWith("♪ on 60 100\n♪ on 64 100\n♪ on 67 100\n", screen);
		}

		[Fact]
		public void FindChordListsMatchesAndShowsThePickedOne()
		{
			Open();
			TextHost.Execute("tap Find chord");
			// "maj7" matches Fmaj7 but not Fm7, whose name lacks that text.
			var found = TextHost.Execute("type maj7");
			Assert.Contains("[UITableViewCell] Fmaj7 | F A C E", found);
			Assert.DoesNotContain("Fm7 |", found);

			var screen = TextHost.Execute("tap Fmaj7");
			Assert.Contains("Name: Fmaj7 (F major seventh)", screen);
		}

		[Fact]
		public void FindChordGroupsListTheRootsChordsAndShowThePickedOne()
		{
			Open();
			// Setting ChordsPro on the shared Settings unlocks the extended chords that otherwise
			// open the locked sheet.
			Zendelix.Services.Container.Instance.Get<Settings>().ChordsPro = true;
			TextHost.Execute("tap C");
			TextHost.Execute("tap E");
			TextHost.Execute("tap Find chord");
			var dialog = TextHost.Execute("tap Extended chords");

			// In multiline mode ^ matches at every line start, so no line of the dialog may begin
			// with "!".
			Assert.DoesNotMatch("(?m)^!", dialog);
			// Indentation in the dump shows nesting: a group cell, its inner table, and its rows,
			// with a More row closing each group.
			Assert.Contains("[UITableViewCell] Public libraries\n      [UITableView]\n        [UITableViewCell] More\n", dialog);
			Assert.Contains("[UITableViewCell] Extended chords\n      [UITableView]\n        [UITableViewCell] E9 | E G♯ B D F♯\n", dialog);
			Assert.Contains("[UITableViewCell] Em13 | E G B D F♯ C♯\n        [UITableViewCell] More\n", dialog);
			Assert.Contains("Name: E11 (E dominant eleventh)", TextHost.Execute("tap E11"));
			TextHost.Execute("tap Find chord");
			// More inside a group leads back to the dictionary itself.
			Assert.StartsWith("Chords Dictionary\n", TextHost.Execute("tap More"));
		}

		[Fact]
		public void StaffWritesEachNoteInTheOctaveOfItsLetter()
		{
			Open();
			TextHost.Execute("tap C");
			TextHost.Execute("tap E");
			// Eaug is E G♯ B♯, and B♯ stays in octave 4 as "B#/4" because its letter is B, not C.
			// In D♭7 the C♭ follows A♭4, so its letter C starts octave 5.
			Assert.Contains("var chordNotes = {\"E/4\": 1, \"G#/4\": 1, \"B#/4\": 0, };", TextHost.Execute("tap Eaug |"));
			TextHost.Execute("tap E");
			TextHost.Execute("tap D♭");
			Assert.Contains("var chordNotes = {\"Db/4\": 1, \"F/4\": 1, \"Ab/4\": 1, \"Cb/5\": 0, };", TextHost.Execute("tap D♭7 |"));
		}

		[Fact]
		public void DetailsKeepOneAddToLibraryButtonAndRespellTheRoot()
		{
			Open();
			TextHost.Execute("tap Cm |");
			TextHost.Execute("tap C7 |");
			TextHost.Execute("tap C");
			var screen = TextHost.Execute("tap D♭");
			// After three chords have been shown, the details still hold a single add-to-library
			// button.
			Assert.Single(screen.Split('\n'), l => l.Contains("Images/BrowserLibraries"));
			// D♭ sits at keys 1, 13 and 25 of the 37, so three black root keys are selected.
			Assert.Equal(3, screen.Split('\n').Count(l => l.EndsWith("[PianoKey] assets/Key_Black_Root_0.png (selected)")));

			// The locale button lists spellings of the same chord, here D♭ and its enharmonic C♯
			// with E♯.
			var spellings = TextHost.Execute("tap Images/Locale");
			Assert.Contains("[UITableViewCell] D♭ | D♭ F A♭\n    [UITableViewCell] C♯ | C♯ E♯ G♯\n", spellings);
			screen = TextHost.Execute("tap C♯");
			Assert.Contains("Name: C♯ (C♯ major)", screen);
			Assert.Contains("Notes: C♯ E♯ G♯", screen);
			// The respelled root carries through to the name, the notes and the staff.
			Assert.Contains("var chordNotes = {\"C#/4\": 1, \"E#/4\": 1, \"G#/4\": 0, };", screen);
		}

		[Fact]
		public void AChordOfAScaleOpensItsDetails()
		{
			AppHost.Start();
			TextHost.Execute("tap Scales Dictionary");
			TextHost.Execute("tap Major | C D E F G A B");
			// B° is the chord on the seventh degree of C major.
			var screen = TextHost.Execute("tap B°");

			Assert.StartsWith("B°\n", screen);
			Assert.Contains("Name: B° (B diminished)", screen);
			Assert.Contains("Notes: B D F", screen);
			Assert.Contains("[UIBarButtonItem] Images/BrowserLibraries", screen);
		}

		[Fact]
		public void OpenedChordsAreRecentNewestFirstAfterARestart()
		{
			var data = AppHost.NewDataFolder();
			Open(data);
			TextHost.Execute("tap Am");
			var screen = Open(data);

			// Everything from the recent cell onwards is searched; "[UIButton] C\n" needs the
			// newline so it matches only C and not Cm or C7.
			var recent = screen.Substring(screen.IndexOf("[RecentCell]"));
			Assert.True(recent.IndexOf("[UIButton] Am") < recent.IndexOf("[UIButton] C\n"), recent);
		}

		[Fact]
		public void RecentKeepsTheTenNewestAndMovesAReopenedChordFirst()
		{
			Open();
			// C (shown on opening) plus these ten makes eleven recent chords, so C drops out.
			// Reopening Cm then moves it to the front without changing the count of ten.
			foreach (var name in new[] { "Cm", "Cdim", "Caug", "C7", "Cmaj7", "Cm7", "Cm(maj7)", "Cm7♭5", "Cdim7", "Caug7" })
				TextHost.Execute("tap " + name + " |");
			var screen = TextHost.Execute("tap Cm |");

			var recent = screen.Substring(screen.IndexOf("[RecentCell]")).Split('\n').Where(l => l.Contains("[UIButton]")).ToList();
			Assert.Equal(10, recent.Count);
			Assert.EndsWith("] Cm", recent[0]);
			Assert.DoesNotContain(recent, l => l.EndsWith("] C"));
		}

		[Fact]
		public void LockedChordStaysLockedWithoutAVideo()
		{
			Open();
			// Without ChordsPro, C9 brings up the locked sheet instead of its details.
			var sheet = TextHost.Execute("tap C9");
			Assert.Contains("[UIActionSheet] Locked\n  [Button] Watch a video to unlock\n  [Button] Cancel", sheet);

			// With no video available, the alert appears and the chord stays locked.
			Assert.Contains("[UIAlertView] No video available", TextHost.Execute("tap Watch a video to unlock"));
			TextHost.Execute("tap OK");
			TextHost.Execute("tap C9");
			var screen = TextHost.Execute("tap Cancel");
			Assert.DoesNotContain("[UIActionSheet]", screen);
			// Cancel leaves the previously shown C in the details.
			Assert.Contains("Name: C (C major)", screen);
		}

		[Fact]
		public void ChordsProUnlocksExtendedChords()
		{
			Open();
			Zendelix.Services.Container.Instance.Get<Settings>().ChordsPro = true;
			Assert.Contains("Name: C9 (C dominant ninth)", TextHost.Execute("tap C9"));
		}

		/// <summary>
		/// Roots are semitones from C: 0 is C, 3 is E♭, 4 is E. Each triad mode yields exactly one
		/// chord per root, which Single checks.
		/// </summary>
		[Theory]
		[InlineData(0, ChordsFilterMode.Major, "C", "C E G")]
		[InlineData(0, ChordsFilterMode.Minor, "Cm", "C E♭ G")]
		[InlineData(0, ChordsFilterMode.Diminished, "Cdim", "C E♭ G♭")]
		[InlineData(0, ChordsFilterMode.Augmented, "Caug", "C E G♯")]
		[InlineData(4, ChordsFilterMode.Major, "E", "E G♯ B")]
		[InlineData(3, ChordsFilterMode.Minor, "E♭m", "E♭ G♭ B♭")]
		public void TriadsHaveTheirNamesAndNotes(int root, ChordsFilterMode mode, string name, string notes)
		{
			AppHost.Start();
			var chord = Zendelix.Services.Container.Instance.Get<ChordService>().GetChords(root, mode).Single();
			Assert.Equal(name, chord.Name);
			Assert.Equal(notes, chord.NotesString);
		}

		[Fact]
		public void FilterModesPickTheirFamilies()
		{
			AppHost.Start();
			var service = Zendelix.Services.Container.Instance.Get<ChordService>();
			Assert.Equal(new[] { "C7 C E G B♭", "Cmaj7 C E G B", "Cm7 C E♭ G B♭", "Cm(maj7) C E♭ G B", "Cm7♭5 C E♭ G♭ B♭", "Cdim7 C E♭ G♭ B𝄫", "Caug7 C E G♯ B♭" },
				service.GetChords(0, ChordsFilterMode.Sevenths).Select(c => c.Name + " " + c.NotesString));
			// Triads are the major, minor, diminished and augmented chords of the root.
			Assert.Equal(4, service.GetChords(0, ChordsFilterMode.Triads).Count);
			Assert.Equal(new[] { "C9", "Cmaj9", "Cm9" }, service.GetChords(0, ChordsFilterMode.Ninenths).Select(c => c.Name));
			Assert.Equal(new[] { "C11", "Cm11" }, service.GetChords(0, ChordsFilterMode.Elevenths).Select(c => c.Name));
			Assert.Equal("C E G B♭ D A", service.GetChords(0, ChordsFilterMode.Thirteenths).First().NotesString);
			Assert.Equal(19, service.GetChords(0, ChordsFilterMode.All).Count);
		}

		[Fact]
		public void TheChordShownFirstCanBeAddedToALibrary()
		{
			Open();
			// This flow creates the library "Jazz", whose count goes from (0) to (1) once the
			// shown C is added.
			TextHost.Execute("tap Images/BrowserLibraries");
			TextHost.Execute("tap Add");
			TextHost.Execute("type Jazz");
			TextHost.Execute("tap Save");
			TextHost.Execute("tap Jazz (0)");
			TextHost.Execute("tap OK");
			TextHost.Execute("back");
			TextHost.Execute("tap Your Song Folders");
			Assert.Contains("[UITableViewCell] C\n", TextHost.Execute("tap Jazz (1)"));
		}
	}
}
