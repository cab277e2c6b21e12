/*
 * Exercises the piano screen: its 88 keys and their notes, touching and sliding across keys, and
 * the caret strip that scrolls the keyboard along with the +/- zoom. It also covers recording and
 * previewing notes, and exporting the recording as a MIDI file that is checked byte by byte and by
 * reading it back with NAudio. Every sound is read from the host's "♪" lines, and each test starts
 * a new app through Open.
 */
extern alias NAudioPackage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Services;
using PianoView;
using UIKit;
using Xunit;
using Package = NAudioPackage::NAudio.Midi;

namespace PianoCompanion.Tests
{
	public class PianoRollTests
	{
		static PianoRoll Open()
		{
			AppHost.Start();
			TextHost.Execute("tap Piano");
			return (PianoRoll)((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).TopViewController;
		}

		/// <summary>
		/// Finds the key view whose KeyID is the given note; Single fails if none or several match.
		/// </summary>
		static PianoKeyView Key(PianoRoll roll, int note) => roll.PianoView.Subviews.OfType<PianoKeyView>().Single(k => k.KeyID == note);

		// A point on the key that no other key covers: low on a white key, the middle of a black one.
		static string Touch(PianoKeyView key) => $"touch PianoView {(double)key.Frame.X + (double)key.Frame.Width / 2} {(double)key.Frame.Bottom - 5}";

		// The sounds a command made, as the host prints them.
		static string Sounds(string output) => string.Concat(output.Split('\n').Where(l => l.StartsWith("♪")).Select(l => l + "\n"));

		/// <summary>
		/// Touches and releases one key and keeps only the sound lines of both outputs, e.g. "♪ on
		/// 60 100\n♪ off 60\n".
		/// </summary>
		static string Play(PianoRoll roll, int note) => Sounds(TextHost.Execute(Touch(Key(roll, note))) + TextHost.Execute("release"));

		[Fact]
		public void TapPianoShowsTheKeyboardWithItsCaretStrip()
		{
			Open();
			var screen = TextHost.Execute("show");

			Assert.StartsWith("Piano\n", screen);
			Assert.Contains("[PianoScrollViewCaret]", screen);
			Assert.Equal(88, Regex.Matches(screen, @"\[PianoKeyView\]").Count);
		}

		[Fact]
		public void KeysFromLeftToRightAreA0ToC8AndEachTouchPlaysItsNote()
		{
			var roll = Open();
			var keys = roll.PianoView.Subviews.OfType<PianoKeyView>().OrderBy(k => (double)k.Frame.X + (double)k.Frame.Width / 2).ToArray();

			// 88 keys from 21 to 108, which is A0 to C8 in MIDI numbering.
			Assert.Equal(Enumerable.Range(21, 88), keys.Select(k => k.KeyID));
			var black = new[] { 1, 3, 6, 8, 10 };
			// A key is black when its note mod 12 is in the list, e.g. 61 gives 1; only black keys
			// are shorter than the keyboard.
			Assert.All(keys, k => Assert.Equal(black.Contains(k.KeyID % 12), k.Frame.Height < roll.PianoView.Frame.Height));
			Assert.All(keys, k => Assert.Equal(1, (double)k.Alpha));
			foreach (var key in keys)
				Assert.Equal($"♪ on {key.KeyID} 100\n♪ off {key.KeyID}\n", Play(roll, key.KeyID));
		}

		[Fact]
		public void TouchingAKeySoundsAndLightsItSlidingOrReleasingLetsItGo()
		{
			var roll = Open();

			Assert.Equal("♪ on 60 100\n", Sounds(TextHost.Execute(Touch(Key(roll, 60)))));
			Assert.True(Key(roll, 60).Active);
			var d4 = Key(roll, 62);
			// Sliding to D4 releases C4 and then sounds D4, without a release in between.
			Assert.Equal("♪ off 60\n♪ on 62 100\n", Sounds(TextHost.Execute($"move {(double)d4.Frame.X + 10} {(double)d4.Frame.Bottom - 5}")));
			Assert.False(Key(roll, 60).Active);
			Assert.True(d4.Active);
			Assert.Equal("♪ off 62\n", Sounds(TextHost.Execute("release")));
			Assert.False(d4.Active);
		}

		[Fact]
		public void DraggingTheCaretMovesTheKeyboardAndPlusMinusResizeTheKeysWithinTheirRange()
		{
			var roll = Open();
			var scroll = roll.PianoScroll;
			var width = (double)scroll.Frame.Width;
			double PianoX() => (double)roll.PianoView.Frame.X;

			TextHost.Execute("touch PianoScrollViewCaret 10 10");
			TextHost.Execute("move 110 10");
			// A 100-point drag moves the caret 100 points and the keyboard 100 × 52 / 20 = 260
			// points left, as 52 white keys span a view that shows 20.
			Assert.Equal(100, scroll.CaretPosition, 3);
			Assert.Equal(-100 * 52 / 20.0, PianoX(), 3);
			TextHost.Execute("move 5000 10");
			TextHost.Execute("release");
			// Dragging far past the end clamps the caret where its width, 20/52 of the strip,
			// meets the right edge, and lines the keyboard's right edge up with the view's.
			Assert.Equal(width - width * 20 / 52, scroll.CaretPosition, 3);
			Assert.Equal(width - width * 52 / 20, PianoX(), 3);

			// Each + shows three fewer white keys, from 20 down to 8, then stays at 8; the
			// keyboard keeps the position the caret sets.
			foreach (var keys in new[] { 17, 14, 11, 8, 8 })
			{
				TextHost.Execute("tap +");
				Assert.Equal(width / keys, roll.PianoView.WhiteKeyWidth, 3);
				Assert.Equal(-scroll.CaretPosition * 52 / keys, PianoX(), 3);
			}
			// Five taps of - bring the zoom back up to its 20-key limit, the last tap having no
			// effect.
			for (int i = 0; i < 5; i++)
				TextHost.Execute("tap -");
			Assert.Equal(width / 20, roll.PianoView.WhiteKeyWidth, 3);
		}

		[Fact]
		public void RecordingKeepsTimedNotesAndThePreviewReplaysThemWithTheSameSpacing()
		{
			var roll = Open();
			Play(roll, 55);
			TextHost.Execute("tap Record");
			Play(roll, 60);
			Play(roll, 64);
			TextHost.Execute("tap Stop");
			Play(roll, 67);

			var recorded = roll.Recorder.OrderedNotes;
			// Playing before Record or after Stop leaves no trace; the times grow by 1920 for each
			// command, starting at the touch after Record.
			Assert.Equal(new[] { (0x90, 60, 1920), (0x80, 60, 3840), (0x90, 64, 5760), (0x80, 64, 7680) }, recorded.Select(n => (n.Code, n.Note, n.Time)));
			// Each command lets 2 s pass: the notes, 2 s apart as recorded, come one a command.
			Assert.Equal("♪ on 60 100\n", Sounds(TextHost.Execute("tap Preview")));
			Assert.True(Key(roll, 60).Active);
			// Each of the next three commands brings the next event, and after the last one the
			// preview has stopped by itself.
			Assert.Equal(new[] { "♪ off 60\n", "♪ on 64 100\n", "♪ off 64\n" }, Enumerable.Range(0, 3).Select(i => Sounds(TextHost.Execute("show"))));
			Assert.False(roll.Recorder.IsPlaying);

			TextHost.Execute("tap Record");
			Play(roll, 72);
			// A new recording replaces the old one, holding only note 72's two events.
			Assert.Equal(new[] { 72, 72 }, roll.Recorder.OrderedNotes.Select(n => n.Note));
			TextHost.Execute("tap Clear");
			Assert.False(roll.Recorder.HasNotes);
		}

		[Fact]
		public void ExportWritesTheRecordingAsAMidiFileThatReadsBackToTheSameNotes()
		{
			var roll = Open();
			TextHost.Execute("tap Record");
			Play(roll, 60);
			Play(roll, 64);
			var screen = TextHost.Execute("tap Export");

			var path = Path.Combine(TextHost.DataFolder, "Documents", "Recording.mid");
			Assert.Contains("[UIAlertView] Exported — " + path, screen);
			var track = new byte[] {
				0x00, 0xFF, 0x51, 0x03, 0x07, 0xA1, 0x20,
				0x00, 0xFF, 0x58, 0x04, 0x04, 0x02, 0x18, 0x08,
				0x8F, 0x00, 0x90, 60, 100, 0x8F, 0x00, 0x80, 60, 0,
				0x8F, 0x00, 0x90, 64, 100, 0x8F, 0x00, 0x80, 64, 0,
				0x00, 0xFF, 0x2F, 0x00 };
			// The expected file is this header followed by the track bytes; the header's last byte
			// holds the track's length, which is below 256 here.
			var header = new byte[] { (byte)'M', (byte)'T', (byte)'h', (byte)'d', 0, 0, 0, 6, 0, 0, 0, 1, 0x01, 0xE0, (byte)'M', (byte)'T', (byte)'r', (byte)'k', 0, 0, 0, (byte)track.Length };
			Assert.Equal(header.Concat(track), File.ReadAllBytes(path));

			// Reading the file back with NAudio checks it as a MIDI reader sees it: one track,
			// tempo 120, 4/4, and the same notes at the same times.
			var file = new Package.MidiFile(path, true);
			Assert.Equal(1, file.Tracks);
			var events = file.Events[0];
			Assert.Equal(120, events.OfType<Package.TempoEvent>().Single().Tempo, 3);
			Assert.Equal("4/4", events.OfType<Package.TimeSignatureEvent>().Single().TimeSignature);
			Assert.Equal(new[] { (Package.MidiCommandCode.NoteOn, 60, 1920L), (Package.MidiCommandCode.NoteOff, 60, 3840L), (Package.MidiCommandCode.NoteOn, 64, 5760L), (Package.MidiCommandCode.NoteOff, 64, 7680L) },
				events.OfType<Package.NoteEvent>().Select(e => (e.CommandCode, e.NoteNumber, e.AbsoluteTime)));
		}

		[Fact]
		public void ExportWithNothingRecordedWritesNothingAndSaysSo()
		{
			Open();
			Assert.Contains("[UIAlertView] Nothing to export — Record some notes first.", TextHost.Execute("tap Export"));
			Assert.False(File.Exists(Path.Combine(TextHost.DataFolder, "Documents", "Recording.mid")));
		}

		[Fact]
		public void StoppingAPreviewReleasesTheKeysItSoundsAndTheKeysShowTheirImages()
		{
			var roll = Open();
			var c4 = Touch(Key(roll, 60));
			TextHost.Execute("tap Record");
			var screen = TextHost.Execute(c4);
			Assert.Single(Regex.Matches(screen, @"\[PianoKeyView\] assets/Key_White_Pressed_0\.png\n"));
			// All 36 black keys still show their unpressed image, while only C4 shows pressed.
			Assert.Equal(36, Regex.Matches(screen, @"\[PianoKeyView\] assets/Key_Black_0\.png\n").Count);
			Assert.DoesNotContain("pressed", TextHost.Execute("release"));

			Assert.Contains("♪ on 60 100\n", TextHost.Execute("tap Preview"));
			// Stop during a preview sends off for the note it is sounding.
			Assert.StartsWith("♪ off 60\nPiano", TextHost.Execute("tap Stop"));
			Assert.StartsWith("♪ on 60 100\n", TextHost.Execute(c4));
			TextHost.Execute("release");
			TextHost.Execute("tap Preview");
			// Preview while previewing first releases the sounding note and then starts again.
			Assert.StartsWith("♪ off 60\n♪ on 60 100\n", TextHost.Execute("tap Preview"));
			Assert.StartsWith("♪ off 60\n", TextHost.Execute("tap Record"));
			TextHost.Execute(c4);
			TextHost.Execute("release");
			TextHost.Execute("tap Preview");
			Assert.StartsWith("♪ off 60\n", TextHost.Execute("back"));
		}

		[Fact]
		public void ExportEndsAHeldNote()
		{
			var roll = Open();
			TextHost.Execute("tap Record");
			TextHost.Execute(Touch(Key(roll, 60)));
			TextHost.Execute("tap Export");
			var events = new Package.MidiFile(Path.Combine(TextHost.DataFolder, "Documents", "Recording.mid"), true).Events[0];
			// A note still held at export is ended at the export's time, 3840, one step after its
			// start.
			Assert.Equal(new[] { (Package.MidiCommandCode.NoteOn, 60, 1920L), (Package.MidiCommandCode.NoteOff, 60, 3840L) },
				events.OfType<Package.NoteEvent>().Select(e => (e.CommandCode, e.NoteNumber, e.AbsoluteTime)));
		}

	}
}
