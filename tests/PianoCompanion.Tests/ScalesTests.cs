/*
 * Tests the scales dictionary screen and the Scale model beneath it. UI tests start on a new data
 * folder unless given one, and reopening with the same folder checks what is kept: the chosen
 * root, favourites and custom scales. Rows print as 'name | notes'; tapping one shows details with
 * keyboard, staff, the scale's chords and similar scales, and Play sounds the scale. The last
 * three tests read ScaleTable by 1-based id to check note spelling, the triads on each degree and
 * SharedPercent.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using UIKit;
using Xunit;
using Semitone = Zendelix.Services.Semitone;

namespace PianoCompanion.Tests
{
	public class ScalesTests
	{
		static string Open(string folder = null)
		{
			// A fresh data folder by default, so nothing saved by other tests shows up.
			AppHost.Start(folder ?? AppHost.NewDataFolder());
			return TextHost.Execute("tap Scales Dictionary");
		}

		static Scale TableScale(int id, Semitone root) => ScaleTable.Scales.ElementAt(id - 1).At(root);

		[Fact]
		public void TheScalesOfTheRootComePopularFirst()
		{
			var screen = Open();

			Assert.Contains("[UIButton] C\n", screen);
			var rows = screen.Split('\n').Where(l => l.Contains("[UITableViewCell]") && l.Contains(" | ")).Select(l => l.Trim()).ToArray();
			Assert.Equal(130 + 2, rows.Length);
			// The first row under All scales ends in ' | .', and Major follows it.
			Assert.Matches(@"\[Section\] All scales:\s+\[UITableViewCell\] [^\n]+ \| \.\s+\[UITableViewCell\] Major \|", screen);
			// Substring(18) removes '[UITableViewCell] '.
			Assert.Equal(new[] { "Major | C D E F G A B", "Major Pentatonic | C D E G A", "Bebop Dominant | C D E F G A B♭ B" }, rows.Skip(1).Take(3).Select(r => r.Substring(18)));
			Assert.Contains("[UITableViewCell] Harmonic Minor | C D E♭ F G A♭ B\n", screen);
		}

		[Fact]
		public void AnotherRootChangesTheListAndIsRemembered()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder);
			TextHost.Execute("tap C");
			// Tapping the root button C opens the choice of roots, where D is picked.
			var screen = TextHost.Execute("tap D");

			Assert.Contains("[UITableViewCell] Major | D E F♯ G A B C♯\n", screen);
			// Reopening on the same folder keeps D as the root.
			screen = Open(folder);
			Assert.Contains("[UIButton] D\n", screen);
			Assert.Contains("[UITableViewCell] Natural Minor | D E F G A B♭ C\n", screen);
		}

		[Fact]
		public void SelectingAScaleShowsItsDetailsAndPlaysIt()
		{
			Open();
			var screen = TextHost.Execute("tap Major | C D E F G A B");

			Assert.Contains("[Section] C Major\n", screen);
			Assert.Contains("[UITableViewCell] C D E F G A B\n", screen);
			Assert.Matches(@"\[NoteItem\]\s+\[UILabel\] E\s+\[UILabel\] 3\s+\[IntervalItem\]\s+\[UILabel\] \+1", screen);
			Assert.Matches(@"\[ScaleChords\]\s+\[ScaleChord\]\s+\[UILabel\] C\s+\[ScaleChord\]\s+\[UILabel\] Dm\s+\[ScaleChord\]\s+\[UILabel\] Em\s+\[ScaleChord\]\s+\[UILabel\] F\s+\[ScaleChord\]\s+\[UILabel\] G\s+\[ScaleChord\]\s+\[UILabel\] Am\s+\[ScaleChord\]\s+\[UILabel\] B°", screen);
			Assert.Contains("[UIButton] Lydian 85%\n", screen);
			var sound = TextHost.Execute("tap Play");
			// Each note holds 0.5 s before the next; the scale climbs from 60 to 72, the top C
			// included.
			Assert.StartsWith("♪ on 60 100 at 0.000s\n♪ off 60 at 0.500s\n♪ on 62 100 at 0.500s\n", sound);
			Assert.Equal("60 62 64 65 67 69 71 72", string.Join(" ", Regex.Matches(sound, @"♪ on (\d+) ").Select(m => m.Groups[1].Value)));
			// The similar-scale button opens C Lydian, which differs from C Major only by F♯.
			screen = TextHost.Execute("tap Lydian 85%");
			Assert.Contains("[UITableViewCell] C D E F♯ G A B\n", screen);
		}

		[Fact]
		public void ScaleDetailsShowTheScaleOnTheKeyboardAndStaff()
		{
			Open();
			TextHost.Execute("tap C");
			TextHost.Execute("tap D");
			var screen = TextHost.Execute("tap Major | D E F♯ G A B C♯");
			// Staff notes are written as letter, accidental and octave with # for sharps; the top
			// D is in octave 5.
			Assert.Contains("[StaffWebView] var scaleNotes = {\"D/4\": 1,\"E/4\": 1,\"F#/4\": 1,\"G/4\": 1,\"A/4\": 1,\"B/4\": 1,\"C#/5\": 1,\"D/5\": 1}; draw();\n", screen);
			TextHost.Execute("tap D");
			TextHost.Execute("tap D♭");
			// After choosing D♭ the harmonic minor is spelled from C♯, with B♯ as its seventh.
			screen = TextHost.Execute("tap Harmonic Minor | C♯ D♯ E F♯ G♯ A B♯");
			Assert.Contains("[StaffWebView] var scaleNotes = {\"C#/4\": 1,\"D#/4\": 1,\"E/4\": 1,\"F#/4\": 1,\"G#/4\": 1,\"A/4\": 1,\"B#/4\": 1,\"C#/5\": 1}; draw();\n", screen);
			TextHost.Execute("tap C#");
			TextHost.Execute("tap C");
			screen = TextHost.Execute("tap Major | C D E F G A B");

			// Only the keys printed between VCPiano and VCStaff are counted.
			var keyboard = screen.Substring(screen.IndexOf("[VCPiano]"), screen.IndexOf("[VCStaff]") - screen.IndexOf("[VCPiano]"));
			var keys = keyboard.Split('\n').Where(l => l.Contains("[PianoKey]")).ToList();
			var lit = Enumerable.Range(0, keys.Count).Where(k => keys[k].EndsWith("(selected)"));
			Assert.Equal(new[] { 0, 2, 4, 5, 7, 9, 11 }, lit);
			Assert.Contains("[StaffWebView] var scaleNotes = {\"C/4\": 1,\"D/4\": 1,\"E/4\": 1,\"F/4\": 1,\"G/4\": 1,\"A/4\": 1,\"B/4\": 1,\"C/5\": 1}; draw();\n", screen);
			screen = TextHost.Execute("tap Locrian bb7 | C D♭ E♭ F G♭ A♭ B𝄫");
			// A double flat is written bb, so B𝄫 becomes Bbb/4.
			Assert.Contains("\"Ab/4\": 1,\"Bbb/4\": 1,\"C/5\": 1}", screen);
		}

		[Fact]
		public void FavouritesAreListedFirstAndKeptAfterARestart()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder);
			TextHost.Execute("tap Dorian | C D E♭ F G A B♭");
			// Adding puts the scale in a Favourites section above All scales.
			var screen = TextHost.Execute("tap Add to favourites");

			Assert.Matches(@"\[Section\] Favourites\s+\[UITableViewCell\] Dorian \| C D E♭ F G A B♭\s+\[Section\] All scales", screen);
			Assert.Contains("[UITableViewCell] Remove from favourites\n", screen);
			screen = Open(folder);
			Assert.Contains("[Section] Favourites\n", screen);
			TextHost.Execute("tap Dorian | C D E♭ F G A B♭");
			screen = TextHost.Execute("tap Remove from favourites");
			Assert.DoesNotContain("[Section] Favourites", screen);
			// The removal is kept after a restart too.
			Assert.DoesNotContain("[Section] Favourites", Open(folder));
		}

		[Fact]
		public void CustomScalesAreAddedEditedAndRemovedAndKept()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder);
			TextHost.Execute("tap Action");
			TextHost.Execute("tap Add custom scale");
			// Add with no name is refused with a message.
			Assert.Contains("A scale needs a name\n", TextHost.Execute("tap Add"));
			TextHost.Execute("type My Scale");
			TextHost.Execute("tap Type | Major");
			TextHost.Execute("tap Dorian");
			TextHost.Execute("tap 2");
			TextHost.Execute("tap Root | C");
			TextHost.Execute("tap D");
			// The new scale lists under its name; the option and root chosen come back in the edit
			// form below.
			var screen = TextHost.Execute("tap Add");

			Assert.Contains("Successfully added\n", screen);
			Assert.DoesNotContain("\n! ", "\n" + screen + TextHost.Execute("show"));
			Assert.Contains("[UITableViewCell] My Scale | C D E♭ F G A B♭\n", screen);
			Open(folder);
			TextHost.Execute("tap My Scale");
			screen = TextHost.Execute("tap Edit custom scale");
			Assert.Matches(@"\[UITableViewCell\] 2 \| ✓\n[\s\S]*\[UITableViewCell\] Root \| D\n", screen);
			TextHost.Execute("type My Dorian");
			// Saving under a new name replaces the row, and the old name is gone.
			screen = TextHost.Execute("tap Save");
			Assert.Contains("[UITableViewCell] My Dorian | C D E♭ F G A B♭\n", screen);
			Assert.DoesNotContain("My Scale", screen);
			TextHost.Execute("tap My Dorian");
			TextHost.Execute("tap Add to favourites");
			TextHost.Execute("tap Edit custom scale");
			var scales = Zendelix.Services.Container.Instance.Get<ScaleService>().Scales;
			// Keeps the id of the scale about to be removed.
			var removed = scales.Values.Single(o => o.Name == "My Dorian").Id;
			Assert.Contains("Successfully removed\n", TextHost.Execute("tap Remove"));
			TextHost.Execute("tap Action");
			TextHost.Execute("tap Add custom scale");
			TextHost.Execute("type Next One");
			screen = TextHost.Execute("tap Add");
			Assert.Contains("[UITableViewCell] Next One | C D E F G A B\n", screen);
			// The next custom scale gets a higher id than the removed one, so that id is not
			// handed out again.
			Assert.True(scales.Values.Single(o => o.Name == "Next One").Id > removed);
			// Removing the custom scale also took it out of Favourites.
			Assert.DoesNotContain("[Section] Favourites", screen);
			Assert.DoesNotContain("My Dorian", Open(folder));
		}

		[Fact]
		public void NotesAreSpelledFromTheIntervals()
		{
			// Spelling follows the intervals: E♭ major takes flats, and the eight-note scale 90 on
			// A holds both G and G♯.
			Assert.Equal("C D E F G A B", string.Join(" ", TableScale(1, Semitone.C).NoteNames));
			Assert.Equal("A B C D E F G", string.Join(" ", TableScale(2, Semitone.A).NoteNames));
			Assert.Equal("C D E♭ F G A♭ B", string.Join(" ", TableScale(22, Semitone.C).NoteNames));
			Assert.Equal("E♭ F G A♭ B♭ C D", string.Join(" ", TableScale(1, Semitone.EFlat).NoteNames));
			Assert.Equal("C E♭ F G B♭", string.Join(" ", TableScale(15, Semitone.C).NoteNames));
			Assert.Equal("C E G B♭", string.Join(" ", TableScale(97, Semitone.C).NoteNames));
			Assert.Equal("A B C D E F G G♯", string.Join(" ", TableScale(90, Semitone.A).NoteNames));
			Assert.Equal("C♯ D E♭ F G A B♭", string.Join(" ", TableScale(59, Semitone.DFlat).AtSpelled(Semitone.DFlat).NoteNames));
		}

		[Fact]
		public void ChordsOfAScaleAreTheTriadsOnItsDegrees()
		{
			// Minor triads add m, diminished °, augmented +.
			Assert.Equal(new[] { "C", "Dm", "Em", "F", "G", "Am", "B°" }, TableScale(1, Semitone.C).Triads);
			Assert.Equal(new[] { "A", "B", "C♯m", "D♯°", "E", "F♯m", "G♯m" }, TableScale(5, Semitone.A).Triads.Take(7));
			Assert.Equal(new[] { "Am", "B°", "C+", "Dm", "E", "F", "G♯°" }, TableScale(22, Semitone.A).Triads);
			// Scale 20 on C has six notes, each carrying an augmented triad.
			Assert.Equal(new[] { "C", "D", "E", "F♯", "A♭", "B♭" }.Select(n => n + "+"), TableScale(20, Semitone.C).Triads);
		}

		[Fact]
		public void SimilarityIsTheShareOfNotesOutOfTheLargerScale()
		{
			var major = TableScale(1, Semitone.C);
			// C Lydian shares 6 of C Major's 7 notes; 6/7 is 85.7, given as 85, so the share is
			// cut down, not rounded.
			Assert.Equal(85, major.SharedPercent(TableScale(5, Semitone.C)));
			// 71 is 5 of 7, 71.4 cut down.
			Assert.Equal(71, major.SharedPercent(TableScale(19, Semitone.C)));
			Assert.Equal(100, major.SharedPercent(major));
		}
	}
}
