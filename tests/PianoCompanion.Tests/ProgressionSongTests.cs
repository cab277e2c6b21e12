using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CoreAnimation;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using UIKit;
using Xunit;
using static PianoCompanion.Tests.ProgressionEditorTests;

namespace PianoCompanion.Tests
{
	public class ProgressionSongTests
	{
		/// <summary>
		/// Starts the app on data, or with no folder when null, and opens the editor; with a
		/// pattern it also loads it and returns that screen.
		/// </summary>
		static string Open(string data = null, string pattern = null)
		{
			AppHost.Start(data);
			var screen = TextHost.Execute("tap Chord Progressions");
			if (pattern == null)
				return screen;
			TextHost.Execute("tap Patterns");
			return TextHost.Execute("tap " + pattern);
		}

		/// <summary>
		/// Saves as a new song: Save, New, type the name, then Save again to confirm.
		/// </summary>
		static string Save(string name = "Untitled")
		{
			TextHost.Execute("tap Save");
			TextHost.Execute("tap New");
			TextHost.Execute("type " + name);
			return TextHost.Execute("tap Save");
		}

		[Fact]
		public void SaveNamesASongOrSavesOverOneAndOnlyOpenLoads()
		{
			var data = AppHost.NewDataFolder();
			Open(data, "I–IV–V–I");
			TextHost.Execute("tap Save");
			TextHost.Execute("tap New");
			// Saving with no name typed raises an alert instead of a song.
			Assert.Contains("[UIAlertView] Enter a name", TextHost.Execute("tap Save"));
			TextHost.Execute("tap OK");
			TextHost.Execute("type Verse");
			// The song list keeps New first, followed by the saved songs.
			Assert.Matches(@"\[UITableViewCell\] New\n\s+\[UITableViewCell\] Verse\n", TextHost.Execute("tap Save"));
			TextHost.Execute("back");
			TextHost.Execute("tap Patterns");
			Assert.Equal("C Dm G F", Chords(TextHost.Execute("tap I–ii–V–IV")));
			Save("Chorus");
			TextHost.Execute("back");
			// Dragging F before C reorders the track.
			Assert.Equal("F C Dm G", Chords(TextHost.Execute("drag F C")));
			// Tapping Verse in the save list writes the current order over it.
			TextHost.Execute("tap Save");
			TextHost.Execute("tap Verse");
			Assert.Equal("F C Dm G", Chords(TextHost.Execute("back")));

			// After a restart on the same folder the list reads New, Chorus, Verse, and only
			// tapping one in Open loads it.
			Open(data);
			Assert.Matches(@"New\n\s+\[UITableViewCell\] Chorus\n\s+\[UITableViewCell\] Verse\n", TextHost.Execute("tap Open"));
			Assert.Equal("F C Dm G", Chords(TextHost.Execute("tap Verse")));
			TextHost.Execute("tap Open");
			Assert.Equal("C Dm G F", Chords(TextHost.Execute("tap Chorus")));
		}

		[Fact]
		public void OpeningASavedSongMakesItTheCurrentTrack()
		{
			Open(pattern: "I–IV–V–I");
			Save();
			TextHost.Execute("back");
			TextHost.Execute("tap Patterns");
			// A new pattern replaces the track before the saved song is opened again.
			Assert.Equal("C Dm G F", Chords(TextHost.Execute("tap I–ii–V–IV")));

			TextHost.Execute("tap Open");
			Assert.Equal("C F G C", Chords(TextHost.Execute("tap Untitled")));
			// The loaded song becomes TrackManager.Track, not only the printed screen.
			Assert.Equal("C F G C", string.Join(" ", TrackManager.Track.Items.Select(i => i.Chord.FullName)));
		}

		[Fact]
		public void DeleteRemovesASongButNotNew()
		{
			Open(pattern: "I–IV–V–I");
			Save();
			// Delete on New keeps its row.
			Assert.Contains("[UITableViewCell] New", TextHost.Execute("delete New"));
			// After Untitled is deleted the count drops to 0, so New is not counted as a song.
			Assert.Equal(1, SongContainer.Default.Count);
			Assert.DoesNotContain("Untitled", TextHost.Execute("delete Untitled"));
			Assert.Equal(0, SongContainer.Default.Count);
		}

		[Fact]
		public void SavedSongsAreKeptAfterARestart()
		{
			var data = AppHost.NewDataFolder();
			Open(data, "I–IV–V–I");
			TextHost.Execute("tap Key");
			TextHost.Execute("tap D♭");
			TextHost.Execute("tap Tempo");
			// One + on the tempo gives the 124 checked after the restart.
			TextHost.Execute("tap +");
			TextHost.Execute("back");
			Save();

			Open(data);
			Assert.Contains("[UITableViewCell] Untitled", TextHost.Execute("tap Open"));
			var screen = TextHost.Execute("tap Untitled");
			Assert.Equal("D♭ G♭ A♭ D♭", Chords(screen));
			Assert.Contains("Key: D♭ Major · Tempo: 124", screen);
		}

		[Fact]
		public void PlayGoesThroughTheChordsAtTheTempoMovingTheHighlightAndStopReleases()
		{
			Open(pattern: "I–IV–V–I");
			var moves = new List<string>();
			// Records each item change with its position and the media time it fired.
			Zendelix.Services.Container.Instance.Get<Player>().TrackItemChanged += (s, e) => moves.Add(e.Position + "@" + CAAnimation.CurrentMediaTime());
			double start = CAAnimation.CurrentMediaTime();

			var sound = TextHost.Execute("tap Play");
			var ons = Regex.Matches(sound, @"♪ on (\d+) 100 at (\S+)s").Select(m => m.Groups[1].Value + "@" + m.Groups[2].Value);
			// C E G at 0, F A C at 0.5, G B D at 1.0, C E G at 1.5: one item every 0.5 s.
			Assert.Equal("60@0.000 64@0.000 67@0.000 65@0.500 69@0.500 72@0.500 67@1.000 71@1.000 74@1.000 60@1.500 64@1.500 67@1.500", string.Join(" ", ons));
			// Compared exactly with start + i * 0.5, so the media clock seen here moves only by
			// the scheduled times.
			Assert.Equal(new[] { 0, 1, 2, 3 }.Select(i => i + "@" + (start + i * 0.5)), moves);

			Open(pattern: "I–V–vi–iii–IV–I–IV–V");
			// The print after Play shows the player on item 4, the IV, with that cell selected.
			var playing = TextHost.Execute("tap Play");
			Assert.Equal(4, TrackManager.Track.Position.Index);
			Assert.Equal(4, Regex.Matches(playing, @"\[TrackCollectionCell\][^\n]*").Select(m => m.Value).ToList().IndexOf("[TrackCollectionCell] (selected)"));
			// Stop first releases F A C, the notes of item 4, then returns to the editor.
			Assert.StartsWith("♪ off 65\n♪ off 69\n♪ off 72\nChord Progressions", TextHost.Execute("tap Stop"));
			Assert.DoesNotContain("♪", TextHost.Execute("show"));
		}

		[Fact]
		public void AnItemPlaysForItsNoteValueStruckItsCountOfTimes()
		{
			Open(pattern: "I–IV–V–I");
			TextHost.Execute("tap F");
			// Two + raise F's length and +#2 raises its count to 2, so F is struck at 0.5 and 2.5
			// s for 2 s each; G follows at 4.5 and the last C at 4.5 + 0.5 = 5.0.
			TextHost.Execute("tap +");
			TextHost.Execute("tap +");
			TextHost.Execute("tap +#2");
			var ons = Regex.Matches(TextHost.Execute("tap Play"), @"♪ on (\d+) 100 at (\S+)s").Select(m => m.Groups[1].Value + "@" + m.Groups[2].Value);
			Assert.Equal("60@0.000 64@0.000 67@0.000 65@0.500 69@0.500 72@0.500 65@2.500 69@2.500 72@2.500 67@4.500 71@4.500 74@4.500 60@5.000 64@5.000 67@5.000", string.Join(" ", ons));
		}

		[Fact]
		public void AScaleItemAndAnItemsNoteValueCountAndAccidentalAreKeptInTheSavedSong()
		{
			var data = AppHost.NewDataFolder();
			Open(data);
			TextHost.Execute("tap Key");
			TextHost.Execute("tap F");
			TextHost.Execute("tap Patterns");
			TextHost.Execute("tap I–IV–V–I");
			TextHost.Execute("tap B♭");
			// B♭ gets a sharp, length and count, and C becomes a reversed C Lydian scale item; all
			// of it must come back from the saved song.
			TextHost.Execute("tap ♯");
			TextHost.Execute("tap +");
			TextHost.Execute("tap +#2");
			TextHost.Execute("tap C");
			TextHost.Execute("tap Scale: none");
			TextHost.Execute("tap off");
			TextHost.Execute("tap C Lydian");
			Save("Mine");

			Open(data);
			TextHost.Execute("tap Open");
			var screen = TextHost.Execute("tap Mine");
			// Loading prints no error line.
			Assert.DoesNotContain("! ", screen);
			Assert.Matches(@"\[UILabel\] A♯\n.*\n\s+\[UILabel\] C Lydian\n", screen);
			var item = TrackManager.Track.Items[1];
			Assert.Equal((2, 2, ChordAccidentalChangeEnum.Sharp), (item.Measure.NoteCount, item.Repeats, item.ChordAccidentalChange));
			// The loaded scale item still plays: B (71), a note of C Lydian, sounds at 2.5 s.
			TextHost.Execute("tap off#2");
			Assert.Contains("♪ on 71 100 at 2.500s\n", TextHost.Execute("tap Play"));
			Assert.Contains("[StaffView] C D E F♯ G A B\n", TextHost.Execute("tap C Lydian"));
		}

		[Fact]
		public void PlayPanelShiftsTheOctaveArpeggiatesAndLoops()
		{
			Open(pattern: "ii°–v–i: Ddim Gm Cm");
			// Octave + moves playback to octave 5, where the Ddim starts on 74 with F 77 and A♭ 80
			// above it.
			Assert.Contains("[UILabel] Octave 5", TextHost.Execute("tap Octave +"));
			// This switch arpeggiates: the three notes start 0.167 s apart, a third of the item's
			// 0.5 s, each released as the next begins.
			TextHost.Execute("tap off #2");
			var sound = TextHost.Execute("tap Play");
			Assert.StartsWith("♪ on 74 100 at 0.000s\n♪ on 77 100 at 0.167s\n♪ off 74 at 0.167s\n♪ on 80 100 at 0.333s\n", sound);
			// One start at 0.000 s means the track ran once without looping.
			Assert.Single(Regex.Matches(sound, "♪ on 74 100 at 0.000s"));

			// The other switch turns looping on; each pass restarts its times at 0.000 s, so the
			// first note shows twice in the Play print and again in the next 'show'.
			TextHost.Execute("tap off");
			sound = TextHost.Execute("tap Play");
			Assert.Equal(2, Regex.Matches(sound, "♪ on 74 100 at 0.000s").Count);
			Assert.Single(Regex.Matches(TextHost.Execute("show"), "♪ on 74 100 at 0.000s"));
			// Leaving the editor stops playback and releases the sounding notes.
			Assert.StartsWith("♪ off", TextHost.Execute("back"));
			Assert.DoesNotContain("♪", TextHost.Execute("show"));
		}

		[Fact]
		public void PlayOnAnEmptyTrackDoesNothing()
		{
			Open();
			var screen = TextHost.Execute("tap Play");
			Assert.DoesNotContain("♪", screen);
			Assert.DoesNotContain("!", screen);
			Assert.DoesNotContain("♪", TextHost.Execute("tap Stop"));
		}

		static Track ShortTrack()
		{
			// Tempo 60 makes one beat a second; the TrackItem numbers are octave, duration and
			// repeats, as the store test reads them back as 'C 4 2 1' and 'G 4 1 2'.
			var track = new Track { Tempo = 60 };
			track.AddItem(new TrackItem(new TrackItemChord(new Chord { Key = "0:0" }), 4, 2, 1));
			track.AddItem(new TrackItem(new TrackItemChord(new Chord { Key = "7:0" }), 4, 1, 2));
			return track;
		}

		[Fact]
		public void ASongStoreKeepsNameKeyTempoAndItemsThroughARestart()
		{
			AppHost.Start();
			var track = ShortTrack();
			track.Scale = Zendelix.Services.Container.Resolve<ScaleService>().Major.At(Zendelix.Services.Semitone.G);
			// Naming the song made from memory is enough to store it; a new SongService reads it
			// back.
			Song.FromMemory(track).Name = "Mine";

			var song = new SongService(null, null).Songs.Single();
			var kept = song.Tracks[0];
			Assert.Equal("Mine", song.Name);
			// The G root comes back as 7.
			Assert.Equal(7, (int)kept.Scale);
			Assert.Equal(60, kept.Tempo);
			Assert.Equal(new[] { "C 4 2 1", "G 4 1 2" }, kept.Items.Select(i => $"{i.Chord.FullName} {i.Octave} {i.Duration} {i.Repeats}"));
		}

		[Fact]
		public void ATrackIsRecordedInOrderWithItsBeatsAtTheTempoAndRepeats()
		{
			AppHost.Start();
			// PlayTrack is queued on the main thread; the following 'show' prints what it played.
			new Foundation.NSObject().BeginInvokeOnMainThread(() => Zendelix.Services.Container.Instance.Get<Player>().PlayTrack(ShortTrack(), 60));
			var sound = TextHost.Execute("show");
			// At 60 bpm the C chord holds 2 beats, 0 to 2 s; the G chord holds 1 beat and repeats,
			// 2 to 3 and 3 to 4 s.
			Assert.StartsWith(string.Join("\n",
				"♪ on 60 100 at 0.000s", "♪ on 64 100 at 0.000s", "♪ on 67 100 at 0.000s",
				"♪ off 60 at 2.000s", "♪ off 64 at 2.000s", "♪ off 67 at 2.000s",
				"♪ on 67 100 at 2.000s", "♪ on 71 100 at 2.000s", "♪ on 74 100 at 2.000s",
				"♪ off 67 at 3.000s", "♪ off 71 at 3.000s", "♪ off 74 at 3.000s",
				"♪ on 67 100 at 3.000s", "♪ on 71 100 at 3.000s", "♪ on 74 100 at 3.000s",
				"♪ off 67 at 4.000s", "♪ off 71 at 4.000s", "♪ off 74 at 4.000s"), sound);
		}
	}
}
