/*
 * Tests the reverse chord lookup, where keys pressed on the on-screen piano or sent as raw MIDI
 * bytes list the chords they form. A chosen row either shows its details or is passed to a caller.
 * Taps address keys by image name and position, and Pressed and Rows read the results back from
 * the printed screen. The last tests go beneath the screen to MidiKeyboardService and
 * ChordService.FindChordsByNotes, checking which MIDI messages count as note changes and how
 * strict and partial searches differ.
 */
using System.Collections.Generic;
using System.Linq;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;
using UIKit;
using Xunit;

namespace PianoCompanion.Tests
{
	public class ReverseChordsTests
	{
		// The reverse lookup's keyboard comes first in the print while no details show: white keys C D E F G A B C…, black C♯ D♯ F♯ G♯ B♭…
		// A pressed key prints "(selected)", so the keys still up are counted: E after C, G after C and E.
		const string C = "tap assets/Key_White_0.png", E = "tap assets/Key_White_0.png#2", G = "tap assets/Key_White_0.png#3", Bb = "tap assets/Key_Black_0.png#5";

		static string Open()
		{
			AppHost.Start();
			return TextHost.Execute("tap Reverse Chord Lookup");
		}

		// The numbers of the keys shown pressed (key 0 is C3, MIDI 48), in the keyboard's print order.
		static IEnumerable<int> Pressed(string screen) => screen.Split('\n').Where(l => l.Contains("[PianoKey]")).Select((l, i) => l.EndsWith("(selected)") ? i : -1).Where(i => i >= 0);

		/// <summary>
		/// Keeps the cell text after the '[UITableViewCell] ' prefix, leaving 'name | notes'.
		/// </summary>
		static List<string> Rows(string screen) => screen.Split('\n').Where(l => l.Contains("[UITableViewCell]")).Select(l => l.Trim().Substring("[UITableViewCell] ".Length)).ToList();

		/// <summary>
		/// Calls the service with raw note numbers, bypassing the screen.
		/// </summary>
		static List<string> Find(bool strict, ChordsFilterMode mode, params int[] notes) =>
			Zendelix.Services.Container.Instance.Get<ChordService>().FindChordsByNotes(notes, strict, mode).Select(c => c.Name).ToList();

		[Fact]
		public void OpensWithTheKeyboardAndAnEmptyList()
		{
			var screen = Open();

			Assert.Contains("[VCPiano]", screen);
			Assert.Contains("[ChordsFilter]", screen);
			Assert.Empty(Rows(screen));
		}

		[Fact]
		public void KeysPressedListTheChordsTheyForm()
		{
			Open();
			// Each key is heard as it is pressed: C is 48, E 52, G 55.
			Assert.Contains("♪ on 48 100", TextHost.Execute(C));
			Assert.Contains("♪ on 52 100", TextHost.Execute(E));
			var screen = TextHost.Execute(G);
			Assert.Contains("♪ on 55 100", screen);
			// Without strict search every chord holding the pressed notes is listed; C comes
			// first, and Am7 qualifies since it contains C E G.
			Assert.Equal("C | C E G", Rows(screen)[0]);
			Assert.Contains("Am7 | A C E G", Rows(screen));

			screen = TextHost.Execute(Bb);
			Assert.Equal("C7 | C E G B♭", Rows(screen)[0]);
			Assert.Contains("[PianoKey] assets/Key_White_Pressed_0.png (selected)\n", screen);
			// Tapping the pressed B♭ releases it, returning to the C triad.
			Assert.Equal("C | C E G", Rows(TextHost.Execute("tap assets/Key_Black_Pressed_0.png (selected)"))[0]);
			TextHost.Execute("tap Search options");
			// Strict search keeps only chords of exactly the pressed notes.
			Assert.Equal(new[] { "C | C E G" }, Rows(TextHost.Execute("tap Strict search")));
			// Undo releases every key, leaving no rows.
			Assert.Empty(Rows(TextHost.Execute("tap ic_undo.png")));
		}

		[Fact]
		public void OneKeyOrKeysOfNoChordListNothing()
		{
			Open();
			var screen = TextHost.Execute(C);
			Assert.Empty(Rows(screen));
			// Presses C♯; the pressed C now prints a different image, so the next tap lands on D.
			TextHost.Execute("tap assets/Key_Black_0.png");
			screen = TextHost.Execute("tap assets/Key_White_0.png");
			// C C♯ D forms no chord, and no error line is printed.
			Assert.Empty(Rows(screen));
			Assert.DoesNotContain("!", screen);
		}

		[Fact]
		public void FoundChordShowsItsDetailsOrReturnsToTheCaller()
		{
			Open();
			TextHost.Execute(C); TextHost.Execute(E); TextHost.Execute(G);
			var screen = TextHost.Execute("tap Am7");
			Assert.Contains("Name: Am7 (A minor seventh)", screen);
			Assert.Contains("Notes: A C E G", screen);

			var nav = (UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController;
			Chord chosen = null;
			// Pushed directly with ChordSelected set, the screen acts as a chooser.
			var chooser = new ReverseChords { ChordSelected = c => chosen = c };
			nav.PushViewController(chooser, false);
			// Note-on messages (status 90) for 3C, 40, 43, that is MIDI 60, 64, 67, press C E G.
			TextHost.Execute("midi 90 3C 64"); TextHost.Execute("midi 90 40 64"); TextHost.Execute("midi 90 43 64");
			TextHost.Execute("tap C | C E G");
			// The row tap passes C to the callback and pops the chooser.
			Assert.Equal("C", chosen.Name);
			Assert.NotSame(chooser, nav.TopViewController);
		}

		[Fact]
		public void ExactlyThePressedKeysShowPressed()
		{
			Open();
			TextHost.Execute(C);
			TextHost.Execute("tap assets/Key_White_0.png#9");
			// The 90 43 note-on adds a pressed key; the 80 43 note-off releases only that key, and
			// a later 'show' still has the tapped ones down.
			Assert.Equal(new[] { 0, 16, 19 }, Pressed(TextHost.Execute("midi 90 43 64")));
			Assert.Equal(new[] { 0, 16 }, Pressed(TextHost.Execute("midi 80 43 00")));
			Assert.Equal(new[] { 0, 16 }, Pressed(TextHost.Execute("show")));
			Assert.Empty(Pressed(TextHost.Execute("tap ic_undo.png")));
		}

		[Fact]
		public void MidiKeyboardPressesAndReleasesKeysAndIsHeard()
		{
			Open();
			// The MIDI note is struck and released at once in the sound print, yet its key stays
			// pressed for the search.
			var screen = TextHost.Execute("midi 90 3C 64");
			Assert.Contains("♪ on 60 100", screen);
			Assert.Contains("♪ off 60", screen);
			TextHost.Execute("midi 90 40 64");
			Assert.Equal("C | C E G", Rows(TextHost.Execute("midi 90 43 64"))[0]);
			// B0 40 7F is a control change on controller 64, the sustain pedal, and leaves the
			// chord list as it was.
			Assert.Equal("C | C E G", Rows(TextHost.Execute("midi B0 40 7F"))[0]);
			// Note-off for 60 releases C; E and G remain, and Em leads.
			Assert.Equal("Em | E G B", Rows(TextHost.Execute("midi 80 3C 00"))[0]);
			TextHost.Execute("back");
			// Once the screen is left, MIDI input makes no sound.
			Assert.DoesNotContain("♪", TextHost.Execute("midi 90 3C 64"));
		}

		[Fact]
		public void MidiStatusByteTellsNoteOnFromNoteOff()
		{
			AppHost.Start();
			var events = new List<NoteChangedEventArgs>();
			Zendelix.Services.Container.Instance.Get<MidiKeyboardService>().NoteChanged += (s, e) => events.Add(e);
			// Note-on on channel 2 (91) counts; note-on with velocity 0 counts as a note-off, as
			// MIDI allows; 80 is a plain note-off.
			TextHost.Execute("midi 91 3C 64");
			TextHost.Execute("midi 90 3C 00");
			TextHost.Execute("midi 80 3C 40");
			// The control change and the one-byte FE message raise no event, and FE prints no
			// error.
			TextHost.Execute("midi B0 40 7F");
			Assert.DoesNotContain("!", TextHost.Execute("midi FE"));

			Assert.Equal(new[] { true, false, false }, events.Select(e => e.IsOn));
			Assert.All(events, e => Assert.Equal(60, e.MidiCode));
		}

		[Fact]
		public void SearchFromNotesExactOrPartial()
		{
			AppHost.Start();
			// Strict search treats 12 as C again and ignores order, so 7 4 0 12 is just the C
			// triad.
			Assert.Equal(new[] { "C" }, Find(true, ChordsFilterMode.All, 7, 4, 0, 12));
			Assert.Equal(new[] { "C7" }, Find(true, ChordsFilterMode.All, 0, 4, 7, 10));
			// Without strict search, chords containing all four notes are added, here the C
			// dominant extensions.
			Assert.Equal(new[] { "C7", "C9", "C11", "C13" }, Find(false, ChordsFilterMode.All, 0, 4, 7, 10));
			Assert.Equal(new[] { "Am7", "Am9", "Am11", "Am13" }, Find(false, ChordsFilterMode.All, 9, 0, 4, 7).Take(4));
			// The mode flags limit results to major and minor chords holding C and E.
			Assert.Equal(new[] { "C", "Am" }, Find(false, ChordsFilterMode.Major | ChordsFilterMode.Minor, 0, 4));
			// A single note matches no chord.
			Assert.Empty(Find(false, ChordsFilterMode.All, 0));
		}
	}
}
