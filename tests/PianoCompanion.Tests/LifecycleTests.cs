/*
 * Runs the app through the text host's background, foreground and memory-warning commands. The
 * tests check what the app saves, which background tasks it begins and ends, and how its view
 * pools fill. Restarting on the same data folder reads back what the last backgrounding saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Sequencer;
using PianoCompanion.Engine.Services;
using UIKit;
using Xunit;
using Zendelix.Songs;

namespace PianoCompanion.Tests
{
	public class LifecycleTests
	{
		static Screens.Main MainMenu() => (Screens.Main)((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).TopViewController;

		/// <summary>
		/// The app delegate's object pools, keyed by the view type they hold.
		/// </summary>
		static Dictionary<Type, ObjectPool> Pools() => ((AppDelegate)UIApplication.SharedApplication.Delegate).BrowserObjectsPoolByType;

		[Fact]
		public void BackgroundParksPoolsSavesLibraryAndHoldsATask()
		{
			var folder = AppHost.NewDataFolder();
			AppHost.Start(folder);
			TextHost.Execute("memory");
			ConsoleOnlyBackgroundWork.Pizzas = new[] { 3, 5 };

			var output = TextHost.Execute("background");

			// Task 1 both begins and ends, while task 2 stays open; the next test sees it end on
			// foreground.
			Assert.Contains("background task 1 begun\nbackground task 1 ended\nbackground task 2 begun", output);
			Assert.DoesNotContain("task 2 ended", output);
			Assert.True(((UIView)Pools()[typeof(VCPiano)].GetObject()).Hidden);
			// A restart on the same folder shows the values set before backgrounding were saved,
			// and the second cycle shows that a later value replaces them.
			AppHost.Start(folder);
			Assert.Equal(new[] { 3, 5 }, SongLibrary.CurrentGroup.Pizzas);
			TextHost.Execute("background");
			TextHost.Execute("foreground");
			ConsoleOnlyBackgroundWork.Pizzas = new[] { 7 };
			TextHost.Execute("background");
			AppHost.Start(folder);
			Assert.Equal(new[] { 7 }, SongLibrary.CurrentGroup.Pizzas);
		}

		[Fact]
		public void ForegroundEndsTheTaskRestartsServicesAndMenu()
		{
			AppHost.Start();
			var menu = MainMenu();
			TextHost.Execute("background");
			ApiKeyList.Keys["maps"] = "key";

			var output = TextHost.Execute("foreground");

			Assert.Contains("background task 2 ended", output);
			Assert.Empty(ApiKeyList.Keys);
			// Foreground builds a fresh main menu instead of keeping the one from before.
			Assert.NotSame(menu, MainMenu());
			Assert.Contains("[MainMenuCell] Chords Dictionary", output);
			TextHost.Execute("tap Chords Dictionary");
			Assert.StartsWith("♪ on 60 100\n", TextHost.Execute("tap Play"));
		}

		[Fact]
		public void AnUnsavedSongIsNotSavedRequestsNoTaskUntilSavedAndStopsPlayingOnForeground()
		{
			var folder = AppHost.NewDataFolder();
			AppHost.Start(folder);
			ConsoleOnlyBackgroundWork.Pizzas = new[] { 7 };
			TextHost.Execute("tap Chord Progressions");
			TextHost.Execute("tap Patterns");
			TextHost.Execute("tap I–IV–V–I: C F G C");
			TextHost.Execute("tap off");
			TextHost.Execute("tap Play");

			Assert.DoesNotContain("background task", TextHost.Execute("background"));
			// Foreground stops the playing chord, releasing its three notes in order.
			Assert.StartsWith("♪ off 60\n♪ off 64\n♪ off 67\n", TextHost.Execute("foreground"));
			TextHost.Execute("tap Chord Progressions");
			TextHost.Execute("tap Save");
			TextHost.Execute("tap New");
			TextHost.Execute("type Verse");
			TextHost.Execute("tap Save");
			Assert.Contains("background task 1 begun", TextHost.Execute("background"));
			AppHost.Start(folder);
			Assert.Empty(SongLibrary.CurrentGroup.Pizzas);
		}

		[Fact]
		public void MemoryWarningCyclesAPianoAndAStaffOnlyWhileActiveAndNoneIsAvailable()
		{
			AppHost.Start();
			TextHost.Execute("background");
			// A warning while in the background leaves no spare piano in the pool.
			TextHost.Execute("memory");
			Assert.Equal(0, Pools()[typeof(VCPiano)].AvailableCount);

			TextHost.Execute("foreground");
			TextHost.Execute("memory");
			TextHost.Execute("memory");

			// Two warnings in the foreground still leave one spare piano and one staff, not two of
			// each.
			Assert.Equal(1, Pools()[typeof(VCPiano)].AvailableCount);
			Assert.Equal(1, Pools()[typeof(VCStaff)].AvailableCount);
		}
	}
}
