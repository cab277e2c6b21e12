/*
 * Tests the reverse scale lookup: pressed keys, or a chosen chord, list every scale holding all
 * their notes, and the Favourites and Sort buttons depend on the ScalesPro setting. Open sets that
 * setting before the screen is shown, since the buttons are checked on its first print. The last
 * tests call ScaleService.FindScales directly and exercise Throttle, which holds a callback back
 * until its delay has passed and then runs it once with the newest value.
 */
using System;
using System.Linq;
using System.Threading;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using UIKit;
using Xunit;

namespace PianoCompanion.Tests
{
	public class ReverseScalesTests
	{
		/// <summary>
		/// With a number appended, these tap the n-th key still up of that colour, counting from
		/// the lowest.
		/// </summary>
		const string White = "tap assets/Key_White_0.png#", Black = "tap assets/Key_Black_0.png#";

		static string Open(bool pro = false)
		{
			AppHost.Start();
			Zendelix.Services.Container.Instance.Get<Settings>().ScalesPro = pro;
			return TextHost.Execute("tap Reverse Scale Lookup");
		}

		// C, E, G of the second octave (keys 12, 16, 19); a pressed key prints "(selected)", so the keys still up are counted.
		static string PressCEG()
		{
			TextHost.Execute(White + 8);
			TextHost.Execute(White + 9);
			return TextHost.Execute(White + 10);
		}

		/// <summary>
		/// Keeps only result rows, which contain ' | ', and cuts the 18 characters of
		/// '[UITableViewCell] ' from the front.
		/// </summary>
		static string[] Rows(string screen) => screen.Split('\n').Where(l => l.Contains("[UITableViewCell]") && l.Contains(" | ")).Select(l => l.Trim().Substring(18)).ToArray();

		[Fact]
		public void PressedKeysListTheScalesHoldingThemAndAnotherKeyNarrowsIt()
		{
			Open();
			var screen = PressCEG();
			Assert.Equal(new[] { 12, 16, 19 }, screen.Split('\n').Where(l => l.Contains("[PianoKey]")).Select((l, i) => l.EndsWith("(selected)") ? i : -1).Where(i => i >= 0));
			var rows = Rows(screen);
			// C E G fits C, G and F major and A natural minor; D major has C♯ and no C, so it is
			// left out.
			Assert.Contains("C Major | C D E F G A B", rows);
			Assert.Contains("G Major | G A B C D E F♯", rows);
			Assert.Contains("F Major | F G A B♭ C D E", rows);
			Assert.Contains("A Natural Minor | A B C D E F G", rows);
			Assert.DoesNotContain("D Major | D E F♯ G A B C♯", rows);
			// The Lydian on that root is listed as Bb, and no A# Lydian appears.
			Assert.Contains("Bb Lydian | B♭ C D E F G A", rows);
			Assert.DoesNotContain(rows, r => r.StartsWith("A# Lydian"));
			// The eighth black key still up is F♯ of the second octave (C♯ D♯ F♯ G♯ B♭, then C♯ D♯
			// F♯); adding it leaves four keys pressed and drops C Major, which has no F♯.
			screen = TextHost.Execute(Black + 8);
			Assert.Equal(4, screen.Split('\n').Count(l => l.EndsWith("[PianoKey] assets/Key_White_Pressed_0.png (selected)") || l.EndsWith("[PianoKey] assets/Key_Black_Pressed_0.png (selected)")));
			rows = Rows(screen);
			Assert.Contains("G Major | G A B C D E F♯", rows);
			Assert.DoesNotContain("C Major | C D E F G A B", rows);
		}

		[Fact]
		public void NoKeysNoScalesAndAChosenChordListsTheScalesOfItsNotes()
		{
			// With nothing pressed the list is empty; picking Cm lists the scales holding C E♭ G.
			Assert.Empty(Rows(Open()));
			TextHost.Execute("tap Chord");
			var rows = Rows(TextHost.Execute("tap Cm"));
			Assert.Contains("C Natural Minor | C D E♭ F G A♭ B♭", rows);
			Assert.Contains("Eb Major | E♭ F G A♭ B♭ C D", rows);
			Assert.DoesNotContain("C Major | C D E F G A B", rows);
		}

		[Fact]
		public void SelectingAFoundScaleShowsItsDetails()
		{
			Open();
			PressCEG();
			var screen = TextHost.Execute("tap A Natural Minor | A B C D E F G");
			Assert.Contains("[Section] A Natural Minor\n", screen);
			Assert.Contains("Add to favourites", screen);
		}

		[Fact]
		public void FavouritesButtonAddsOrRemovesTheSelectedScaleAndNeedsScalesPro()
		{
			Assert.DoesNotContain("[UIButton] Favourites", Open());
			Assert.Contains("[UIButton] Favourites\n", Open(pro: true));
			PressCEG();
			// Tapping Favourites with no scale selected prints no error line.
			Assert.DoesNotContain("\n! ", "\n" + TextHost.Execute("tap Favourites"));
			var screen = TextHost.Execute("tap G Major | G A B C D E F♯");
			Assert.Contains("Add to favourites", screen);
			screen = TextHost.Execute("tap Favourites");
			Assert.Contains("[UIButton] Favourites (selected)\n", screen);
			Assert.Contains("[Section] G Major\n", screen);
			Assert.Contains("Remove from favourites", screen);
			// The favourite is stored with id 1, Major's place in the scale table.
			Assert.Equal(new[] { 1 }, Zendelix.Services.Container.Instance.Get<ScaleService>().FavouriteScales.Select(o => o.Id));
			screen = TextHost.Execute("tap Favourites (selected)");
			Assert.Contains("[UIButton] Favourites\n", screen);
			Assert.Contains("Add to favourites", screen);
			Assert.Empty(Zendelix.Services.Container.Instance.Get<ScaleService>().FavouriteScales);
		}

		[Fact]
		public void SortTogglesAlphabeticalAndGroupedAndNeedsScalesPro()
		{
			Assert.DoesNotContain("[UIButton] Sort", Open());
			PressCEG();
			// Without ScalesPro the sort control prints only as UIControl; tapping it shows the
			// Scales Pro alert, and after OK the list still switches to grouped sections.
			Assert.Contains("[UIAlertView] Scales Pro", TextHost.Execute("tap UIControl"));
			Assert.Contains("[Section] Major\n", TextHost.Execute("tap OK"));
			TextHost.Execute("tap UIControl");
			// A second tap and OK switch back to the single Reverse Scales section.
			Assert.Contains("[Section] Reverse Scales", TextHost.Execute("tap OK"));
			Open(pro: true);
			var screen = PressCEG();
			// Alphabetical order puts A Bebop Dorian first.
			Assert.Matches(@"\[Section\] Reverse Scales\s+\[UITableViewCell\] A Bebop Dorian \|", screen);
			screen = TextHost.Execute("tap Sort");
			// Grouped, the Major section lists C, F and G Major together.
			Assert.Matches(@"\[Section\] Major\s+\[UITableViewCell\] C Major \|[^\n]*\s+\[UITableViewCell\] F Major \|[^\n]*\s+\[UITableViewCell\] G Major \|[^\n]*\s+\[Section\]", screen);
			Assert.Contains("[Section] Reverse Scales", TextHost.Execute("tap Sort (selected)"));
		}

		[Fact]
		public void FindScalesKeepsTheScalesOnEveryRootHoldingAllPitchClasses()
		{
			AppHost.Start();
			var service = Zendelix.Services.Container.Instance.Get<ScaleService>();
			// No pitch classes give no scales.
			Assert.Empty(service.FindScales(new int[0]));
			// 18 is F♯ (18 mod 12 = 6), so C E G F♯ fits G Major and C Lydian but not C Major.
			var found = service.FindScales(new[] { 0, 4, 7, 18 }).Select(o => o.ToString()).ToList();
			Assert.Contains("G Major", found);
			Assert.Contains("C Lydian", found);
			Assert.DoesNotContain("C Major", found);
			Assert.All(service.FindScales(new[] { 1, 6 }), o => Assert.True(o.PitchClasses.Contains(1) && o.PitchClasses.Contains(6)));
		}

		[Fact]
		public void ThrottleRunsOnceWithTheLatestValueAfterTheDelay()
		{
			// Clears the test thread's synchronization context before the throttle is built.
			SynchronizationContext.SetSynchronizationContext(null);
			var runs = new System.Collections.Concurrent.ConcurrentQueue<int>();
			var throttle = new Throttle<int>(runs.Enqueue, 100);
			// Two sets within the 100 ms delay: neither runs at once.
			throttle.Parameter = 1;
			throttle.Parameter = 2;
			Assert.Empty(runs);
			// Waits up to 5 s for the first run, then 200 ms more to confirm it ran once, with 2.
			Assert.True(SpinWait.SpinUntil(() => !runs.IsEmpty, 5000));
			Thread.Sleep(200);
			Assert.Equal(new[] { 2 }, runs);
			// Dispose before the delay ends drops the pending 3.
			throttle.Parameter = 3;
			throttle.Dispose();
			Thread.Sleep(200);
			Assert.Equal(new[] { 2 }, runs);
		}
	}
}
