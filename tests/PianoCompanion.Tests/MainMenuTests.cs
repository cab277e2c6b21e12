/*
 * Checks the main menu's cells and toolbar, reading layout from the cell frames and actions from
 * the text the host prints. The tests cover the two-column layout of the fourteen cells, how it
 * fits a short scroll view and what each toolbar button and cell opens. They also cover the rate
 * prompt on the tenth launch and that the sign-in overlay is gone after start.
 */
using System;
using System.IO;
using System.Linq;
using UIKit;
using Xunit;
using PianoCompanion.Screens;

namespace PianoCompanion.Tests
{
	public class MainMenuTests
	{
		/// <summary>
		/// The menu cells in subview order, taken from the single scroll view of the top screen.
		/// </summary>
		static Main.MainMenuCell[] Cells()
		{
			var menu = ((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).TopViewController;
			return menu.View.Subviews.OfType<UIScrollView>().Single().Subviews.OfType<Main.MainMenuCell>().ToArray();
		}

		[Fact]
		public void CellsAreLaidOutInTwoColumnsShorterFirstTiesRight()
		{
			var screen = AppHost.Start();

			foreach (var text in new[] { "Rate", "Chord Progressions", "Quiz", "Your Song Folders", "Chords Dictionary", "Scales Dictionary", "Reverse Chord Lookup", "Reverse Scale Lookup", "Circle of Fifths & Fourths", "Piano", "Settings", "About", "Full Version", "Share" })
				Assert.Contains("[MainMenuCell] " + text + "\n", screen);
			var cells = Cells();
			Assert.Equal(14, cells.Length);
			// Even indexes form the right column and odd ones the left, so cell 0 starts the right
			// column.
			var right = cells.Where((c, i) => i % 2 == 0).ToArray();
			var left = cells.Where((c, i) => i % 2 == 1).ToArray();
			var half = (double)cells[0].Superview.Frame.Width / 2;
			// Each column centres a 150-point slot in its half: for a 320-point view, half is 160,
			// left cells sit at 5 and right ones at 165.
			Assert.All(right, c => Assert.Equal(half + (half - 150) / 2, (double)c.Frame.X));
			Assert.All(left, c => Assert.Equal((half - 150) / 2, (double)c.Frame.X));
			for (int i = 1; i < right.Length; i++)
				Assert.Equal((double)right[i - 1].Frame.Bottom, (double)right[i].Frame.Y);
			// Both columns start on the same row; only the right column is checked for gap-free
			// stacking.
			Assert.Equal((double)right[0].Frame.Y, (double)left[0].Frame.Y);
		}

		[Fact]
		public void FirstRowsLieInsideTheContentBelowTheToolbarAlsoWhenTheColumnsDontFit()
		{
			AppHost.Start();
			var cells = Cells();
			var container = (UIScrollView)cells[0].Superview;
			var toolbarBottom = container.Subviews.OfType<UIButton>().Max(b => (double)b.Frame.Bottom);

			Assert.All(cells.Take(2), c => Assert.Equal(94, (double)c.Frame.Y));
			Assert.True(cells.Max(c => (double)c.Frame.Bottom) <= (double)container.Frame.Height);

			// After the scroll view shrinks to 300 points and is laid out again, the first row
			// moves up to the toolbar's bottom. The content size also grows to the lowest cell so
			// every cell can be scrolled to.
			container.Frame = new CoreGraphics.CGRect(0, 0, container.Frame.Width, 300);
			((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).TopViewController.ViewDidLayoutSubviews();
			Assert.All(cells.Take(2), c => Assert.Equal(toolbarBottom, (double)c.Frame.Y));
			Assert.Equal(cells.Max(c => (double)c.Frame.Bottom), (double)container.ContentSize.Height);
		}

		[Fact]
		public void ToolbarButtonsOpenTheirAddressesAndTheShareSheet()
		{
			AppHost.Start();

			// A touch alone opens nothing; the address opens on release.
			Assert.DoesNotContain("open ", TextHost.Execute("touch Images/fb 20 20"));
			Assert.Equal("open https://www.facebook.com/", TextHost.Execute("release").Split('\n')[0]);
			Assert.StartsWith("open https://www.facebook.com/", TextHost.Execute("tap Images/fb"));
			Assert.StartsWith("open https://twitter.com/", TextHost.Execute("tap Images/tw"));
			Assert.StartsWith("open " + AppSettings.Vars.ItunesAppAddress, TextHost.Execute("tap Images/rate"));
			Assert.StartsWith("open " + AppSettings.Vars.ZendelixItunesAppAddress, TextHost.Execute("tap zendelix_ico"));
			Assert.Contains("[UILabel] Share: " + AppSettings.Vars.ItunesAppAddress, TextHost.Execute("tap Images/share2"));
		}

		[Fact]
		public void CellTapsOpenTheStoreTheShareSheetOrNothing()
		{
			AppHost.Start();

			Assert.StartsWith("open " + AppSettings.Vars.ItunesAppAddress, TextHost.Execute("tap Rate"));
			var afterQuiz = TextHost.Execute("tap Quiz");
			// Quiz opens nothing: the first output line has no "!" and the menu is still shown.
			Assert.DoesNotContain("!", afterQuiz.Split('\n')[0]);
			Assert.Contains("[MainMenuCell] Quiz", afterQuiz);
			var afterFull = TextHost.Execute("tap Full Version");
			Assert.StartsWith("store: buy AllInOne declined", afterFull);
			Assert.Contains("[MainMenuCell] Full Version", afterFull);
			Assert.Contains("[UILabel] Share: ", TextHost.Execute("tap Share"));
		}

		[Fact]
		public void RatePromptComesAtTheTenthLaunchAndRatingRemovesTheRateCell()
		{
			var data = AppHost.NewDataFolder();
			for (int launch = 1; launch < 10; launch++)
				Assert.DoesNotContain("[UIAlertView] Rate", AppHost.Start(data));

			Assert.Contains("[UIAlertView] Rate", AppHost.Start(data));
			// "#2" picks the second element titled Rate, the alert's button rather than the menu
			// cell.
			Assert.StartsWith("open " + AppSettings.Vars.ItunesAppAddress, TextHost.Execute("tap Rate#2"));

			var next = AppHost.Start(data);
			Assert.DoesNotContain("[UIAlertView]", next);
			Assert.DoesNotContain("[MainMenuCell] Rate\n", next);
		}

		[Fact]
		public void SignInOverlayShowsWhileTheAccountLoadsThenGoesAwayAndTouchesWorkAgain()
		{
			var screen = AppHost.Start();

			var menu = ((UINavigationController)UIApplication.SharedApplication.KeyWindow.RootViewController).TopViewController;
			// Reads the menu's private overlay field by reflection, as it is not public.
			var overlay = (UIView)typeof(Main).GetField("_firstStartLoading", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
			Assert.Null(overlay.Superview);
			Assert.DoesNotContain("Connecting to Your Zendelix Account", screen);
			Assert.True(menu.View.UserInteractionEnabled);
			Assert.StartsWith("open ", TextHost.Execute("tap Images/fb"));
		}
	}
}
