/*
 * Tests of user-made chords: adding them through the Action menu's form, where they then appear
 * (the root's list, filters, the find dialog), editing, renaming, removing, refusing bad input,
 * and keeping them across restarts. Each test makes its own data folder and calls Open on it again
 * to restart the app on what was stored. The ChordService read through Container afterwards
 * reflects the restarted app.
 */
using System;
using System.IO;
using System.Linq;
using PianoCompanion.Engine.Services;
using UIKit;
using Xunit;
using Container = Zendelix.Services.Container;

namespace PianoCompanion.Tests
{
	public class CustomChordsTests
	{
		static string Open(string folder)
		{
			AppHost.Start(folder);
			return TextHost.Execute("tap Chords Dictionary");
		}

		/// <summary>
		/// Fills the custom chord form and submits it. A null name skips typing so that the
		/// empty-name refusal can be tested, and the defaults give an E minor seventh, E G B D.
		/// </summary>
		static string Add(string name, string type = "minor seventh", string root = "E")
		{
			TextHost.Execute("tap Action");
			TextHost.Execute("tap Add custom chord");
			if (name != null)
				TextHost.Execute("type " + name);
			TextHost.Execute("tap Type");
			TextHost.Execute("tap " + type);
			TextHost.Execute("tap Root");
			TextHost.Execute("tap " + root);
			return TextHost.Execute("tap Add");
		}

		/// <summary>
		/// The list shows one root at a time, so the root button C is tapped and then E is picked.
		/// </summary>
		static string ShowRootE()
		{
			TextHost.Execute("tap C");
			return TextHost.Execute("tap E");
		}

		static ChordService Service => Container.Instance.Get<ChordService>();

		[Fact]
		public void AddedChordShowsInTheListOfItsRoot()
		{
			Open(AppHost.NewDataFolder());
			Assert.Contains("Successfully added\n", Add("My Chord"));
			Assert.Contains("[UITableViewCell] My Chord | E G B D\n", ShowRootE());
			// A custom chord goes in group Other whatever its type.
			Assert.Equal(ChordGroup.Other, Service.FindChords("My Chord").Single().ChordGroup);
			// The find dialog lists custom chords in a group of their own.
			Assert.Contains("[UITableViewCell] Custom chords\n      [UITableView]\n        [UITableViewCell] My Chord | E G B D\n", TextHost.Execute("tap Find chord"));
		}

		[Fact]
		public void ACustomChordIsInGroupOtherAndUnderTheFilterOfItsType()
		{
			Open(AppHost.NewDataFolder());
			Add("My Chord", "major");
			ShowRootE();
			Assert.Contains("Group: Other", TextHost.Execute("tap My Chord |"));
			// A major custom chord is absent under 13th but listed under Major, so filtering goes
			// by its type.
			Assert.DoesNotContain("My Chord |", TextHost.Execute("tap 13th"));
			Assert.Contains("[UITableViewCell] My Chord | E G♯ B\n", TextHost.Execute("tap Major"));
		}

		[Fact]
		public void ARenamedChordKeepsItsNewNameAloneInItsPlaceAndInTheRecentChords()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder);
			Add("Blue Note");
			Add("Blue Two");
			ShowRootE();
			TextHost.Execute("tap Blue Note |");
			TextHost.Execute("tap Action");
			TextHost.Execute("tap Edit custom chord");
			TextHost.Execute("type Blue One");
			Assert.Contains("Successfully updated\n", TextHost.Execute("tap Save"));

			Open(folder);
			// The renamed chord keeps its place ahead of Blue Two, and the old name is found
			// nowhere after a restart.
			Assert.Equal(new[] { "Blue One", "Blue Two" }, Service.FindChords("Blue").Select(c => c.Name));
			Assert.Equal("E G B D", Service.FindChords("Blue One").Single().NotesString);
			Assert.Contains(Service.RecentChords, c => c.Name == "Blue One");
			Assert.DoesNotContain(Service.RecentChords, c => c.Name == "Blue Note");
		}

		[Fact]
		public void EditedChordChangesInPlaceAndInTheRecentChords()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder);
			Add("My Chord");
			ShowRootE();
			TextHost.Execute("tap My Chord |");
			TextHost.Execute("tap Action");
			TextHost.Execute("tap Edit custom chord");
			TextHost.Execute("tap Type");
			TextHost.Execute("tap major seventh");
			var screen = TextHost.Execute("tap Save");

			Assert.Contains("Successfully updated\n", screen);
			Assert.Contains("[UITableViewCell] My Chord ✓ | E G♯ B D♯\n", screen);
			Assert.Contains("[UITableViewCell] Name: My Chord (E major seventh)\n", screen);
			// The edit replaces the row instead of adding a second one.
			Assert.Single(screen.Split('\n'), l => l.Contains("[UITableViewCell] My Chord"));
			Open(folder);
			Assert.Equal("E G♯ B D♯", Service.RecentChords.Single(c => c.Name == "My Chord").NotesString);
		}

		[Fact]
		public void RemovedChordLeavesTheListAndTheRecentChords()
		{
			Open(AppHost.NewDataFolder());
			Add("My Chord");
			ShowRootE();
			TextHost.Execute("tap My Chord |");
			TextHost.Execute("tap Action");
			TextHost.Execute("tap Edit custom chord");
			var screen = TextHost.Execute("tap Remove");

			Assert.Contains("Successfully removed\n", screen);
			Assert.DoesNotContain("My Chord", screen);
		}

		[Fact]
		public void CustomChordsAreKeptAfterARestart()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder);
			Add("My Chord");
			Open(folder);
			Assert.Contains("[UITableViewCell] My Chord | E G B D\n", ShowRootE());
		}

		[Fact]
		public void ChordWithoutNameOrRootIsRefusedAndNotStored()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder);
			var screen = Add(null);
			Assert.Contains("A chord needs a name\n", screen);
			TextHost.Execute("type My Chord");
			TextHost.Execute("tap Root");
			// Picking None clears the root, so the Root cell shows no value and Add is refused
			// again.
			screen = TextHost.Execute("tap None");
			Assert.Contains("[UITableViewCell] Root\n", screen);
			Assert.Contains("A chord needs a root\n", TextHost.Execute("tap Add"));

			Open(folder);
			// Neither refused attempt left a chord in the store.
			Assert.Empty(Service.FindChords("My Chord"));
		}

		[Fact]
		public void TheStoreKeepsTheTenNewestCustomChords()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder);
			// Eleven chords are added; after the restart only Mine 2 to Mine 11 remain, so the
			// oldest was dropped.
			for (int i = 1; i <= 11; i++)
				Add("Mine " + i);
			Open(folder);
			var names = Service.FindChords("Mine ").Select(c => c.Name).ToList();
			Assert.Equal(Enumerable.Range(2, 10).Select(i => "Mine " + i), names);
		}
	}
}
