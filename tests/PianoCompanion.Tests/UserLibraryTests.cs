/*
 * Tests drive the app through a text host: AppHost.Start loads a data folder, and each
 * TextHost.Execute command returns a dump of the screen that the assertions search. Open starts
 * the app and adds libraries through the folders screen, and AddChordTo files a dictionary chord
 * into one of them. Some tests also read the static Library.Libraries list or use Library
 * directly. Restart tests reopen the same folder to check what was saved.
 */
using System;
using System.IO;
using PianoCompanion.Engine.Services;
using UIKit;
using Xunit;

namespace PianoCompanion.Tests
{
	public class UserLibraryTests
	{
		/// <summary>
		/// Returns the last screen seen, which is the folders list when no names are given.
		/// </summary>
		static string Open(string folder, params string[] names)
		{
			AppHost.Start(folder);
			var screen = TextHost.Execute("tap Your Song Folders");
			foreach (var name in names)
			{
				TextHost.Execute("tap Add");
				TextHost.Execute("type " + name);
				screen = TextHost.Execute("tap Save");
			}
			return screen;
		}

		/// <summary>
		/// Starts with back, so it expects to begin on the folders screen, and its back at the end
		/// leaves the app on the dictionary.
		/// </summary>
		static void AddChordTo(string library, string chord = "Cm7")
		{
			TextHost.Execute("back");
			TextHost.Execute("tap Chords Dictionary");
			TextHost.Execute("tap " + chord);
			TextHost.Execute("tap Images/BrowserLibraries");
			// Library rows are labelled with their item count, so callers pass labels such as Jazz
			// (0).
			TextHost.Execute("tap " + library);
			TextHost.Execute("tap OK");
			TextHost.Execute("back");
		}

		[Fact]
		public void ListsTheUsersLibraries()
		{
			var screen = Open(AppHost.NewDataFolder(), "Jazz", "Blues");

			// Checking both rows in one string proves that Jazz comes directly before Blues, with
			// nested cells indented by four spaces.
			Assert.Contains("[UITableViewCellEx] Jazz (0)\n    [UITableViewCellEx] Blues (0)", screen);
		}

		[Fact]
		public void AddsRenamesAndDeletesALibraryAndRefusesAnEmptyName()
		{
			Open(AppHost.NewDataFolder());
			TextHost.Execute("tap Add");
			// Saving an empty name shows an alert, and after OK the add form stays open for
			// typing.
			Assert.Contains("[UIAlertView] Enter a name", TextHost.Execute("tap Save"));
			TextHost.Execute("tap OK");
			TextHost.Execute("type Jazz");
			TextHost.Execute("tap Save");
			TextHost.Execute("tap Edit");
			// In edit mode, tapping a row opens it for renaming rather than showing its items.
			TextHost.Execute("tap Jazz (0)");
			TextHost.Execute("type Blues");
			Assert.Contains("[UITableViewCellEx] Blues (0)", TextHost.Execute("tap Save"));

			var screen = TextHost.Execute("delete Blues (0)");

			Assert.Contains("[UIAlertView] Blues deleted", screen);
			Assert.DoesNotContain("Blues (0)", screen);
			// The delete must also empty the shared static list, not just the screen.
			Assert.Empty(Library.Libraries);
		}

		[Fact]
		public void AChordFromItsDetailsLandsInThePickedLibrary()
		{
			Open(AppHost.NewDataFolder(), "Jazz", "Blues");
			AddChordTo("Blues (0)");

			var screen = TextHost.Execute("tap Your Song Folders");

			Assert.Contains("Jazz (0)", screen);
			Assert.Contains("Blues (1)", screen);
		}

		[Fact]
		public void ALibraryListsItsItemsAndShowsTheirDetails()
		{
			Open(AppHost.NewDataFolder(), "Jazz");
			AddChordTo("Jazz (0)");
			TextHost.Execute("tap Your Song Folders");
			Assert.Contains("[UITableViewCell] Cm7", TextHost.Execute("tap Jazz (1)"));

			Assert.Contains("[UITableViewCell] Name: Cm7 (C minor seventh)", TextHost.Execute("tap Cm7"));
		}

		[Fact]
		public void TheRowMenuSharesALibrarysChordsAndDeletesIt()
		{
			Open(AppHost.NewDataFolder(), "Jazz");
			AddChordTo("Jazz (0)");
			TextHost.Execute("tap Your Song Folders");

			// The copy: action shares text made of the library name followed by its chord names.
			Assert.Contains("[UILabel] Share: Jazz: Cm7\n", TextHost.Execute("menu Jazz (1) copy:"));
			TextHost.Execute("back");
			TextHost.Execute("back");
			Assert.Contains("[UIAlertView] Jazz deleted", TextHost.Execute("menu Jazz (1) delete:"));
			Assert.Empty(Library.Libraries);
		}

		[Fact]
		public void ItemsMoveAndAreRemoved()
		{
			var library = new Library("Jazz");
			foreach (var name in new[] { "C", "Cm", "C7" })
				library.Add(new LibraryItem(name, null));

			// After MoveDown(0) the order is Cm, C, C7, and the assertion expects the two
			// MoveUp(0) calls and MoveDown(2) at the ends to leave it that way.
			library.MoveDown(0);
			library.MoveUp(0);
			library.MoveUp(0);
			library.MoveDown(2);
			Assert.Equal(new[] { "Cm", "C", "C7" }, library.Items.ConvertAll(i => i.Name));

			library.RemoveAt(1);
			Assert.Equal(new[] { "Cm", "C7" }, library.Items.ConvertAll(i => i.Name));
		}

		[Fact]
		public void ItemsAreDraggedAndRemovedOnTheLibraryScreen()
		{
			Open(AppHost.NewDataFolder(), "Jazz");
			AddChordTo("Jazz (0)");
			// The count has become 1 after the first chord, so the label changes.
			AddChordTo("Jazz (1)", "C7");
			TextHost.Execute("tap Your Song Folders");
			TextHost.Execute("tap Jazz (2)");

			// Dragging C7 onto Cm7 puts C7 first.
			Assert.Contains("[UITableViewCell] C7\n      [UITableViewCell] Cm7", TextHost.Execute("drag C7 Cm7"));
			Assert.Contains("Name: Cm7 (C minor seventh)", TextHost.Execute("tap Cm7"));
			TextHost.Execute("delete C7");
			// The row deletion must reach the model too.
			Assert.Equal("Cm7", Assert.Single(Library.Libraries[0].Items).Name);
		}

		[Fact]
		public void ACustomChordInALibraryKeepsItsNameAfterARestart()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder, "Jazz");
			TextHost.Execute("back");
			TextHost.Execute("tap Chords Dictionary");
			TextHost.Execute("tap Action");
			TextHost.Execute("tap Add custom chord");
			TextHost.Execute("type Zed");
			TextHost.Execute("tap Add");
			// The custom chord is picked by its row label as shown in the dictionary.
			AddChordTo("Jazz (0)", "Zed |");

			Open(AppHost.NewDataFolder()); // another folder in between: the libraries are read again from the file
			Open(folder);
			TextHost.Execute("tap Jazz (1)");
			var screen = TextHost.Execute("tap Zed");
			Assert.Contains("Name: Zed (C major)", screen);
			Assert.Contains("Group: Other", screen);
		}

		[Fact]
		public void LibrariesAndTheirChordsAreKeptAfterARestart()
		{
			var folder = AppHost.NewDataFolder();
			Open(folder, "Jazz");
			AddChordTo("Jazz (0)");

			var screen = Open(folder);

			Assert.Contains("[UITableViewCellEx] Jazz (1)", screen);
			// The reloaded item resolves back to a chord with its name.
			Assert.Equal("Cm7", Library.Libraries[0].Items[0].Chord.Name);
		}
	}
}
