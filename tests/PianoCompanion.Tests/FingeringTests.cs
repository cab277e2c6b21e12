/*
 * Drives the fingering screen of C major against a local fingering service that each test starts.
 * The app is launched with that service's address and navigated through the scales dictionary, and
 * its screen text is read back. The first test seeds a named fingering through a client and checks
 * that choosing it works. The second saves a typed fingering and checks validation, sign-in and
 * the error toasts once the service is gone.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PianoCompanion.Engine.Services;
using ServiceStandIn;
using UIKit;
using Xunit;
using Zendelix.Dto;
using Zendelix.Services;

namespace PianoCompanion.Tests
{
	public class FingeringTests
	{
		/// <summary>The app started on the service, on C major's fingering screen.</summary>
		static string OpenFingering(FingeringService service)
		{
			// The address is in the environment only while the app starts, and the finally clears
			// it even if startup throws, so later tests don't inherit it.
			Environment.SetEnvironmentVariable("PIANOCOMPANION_SERVER", service.Url);
			try {
				AppHost.Start(AppHost.NewDataFolder());
			} finally {
				Environment.SetEnvironmentVariable("PIANOCOMPANION_SERVER", null);
			}
			TextHost.Execute("tap Scales Dictionary");
			TextHost.Execute("tap Major | C D E F G A B");
			return TextHost.Execute("tap Fingering");
		}

		// A warning shows as a toast over the screen.
		static void Warns(string text, string screen) => Assert.Matches(@"\[Toast\]\n\s+\[UILabel\] " + Regex.Escape(text), screen);

		/// <summary>
		/// Reads the digit of every button whose label is a single 1 to 5, in screen order, joined
		/// by spaces, e.g. "1 2 3 1 2 3 4 5".
		/// </summary>
		static string Fingers(string screen) => string.Join(" ", Regex.Matches(screen, @"\[UIButton\] ([1-5])\n").Select(m => m.Groups[1].Value));

		[Fact]
		public async Task TheFingeringShowsTheScalesFingersAndTheOneChosenFromTheService()
		{
			using var service = FingeringService.Start(TimeSpan.FromMinutes(1));
			var scale = new Scale("Major") { Id = 1 };
			await new ServiceClient(service.Url, new ServiceStackSerializer(), null).ScaleFingerings.Save(new FingeringDto { Name = "Wide", RightHand = "1 2 3 4 1 2 3 4", Semitone = 0 }, scale, "someone");

			var screen = OpenFingering(service);
			Assert.Contains("[UILabel] C Major\n", screen);
			Assert.Equal("1 2 3 1 2 3 4 5", Fingers(screen));

			screen = TextHost.Execute("tap Fingerings");
			Assert.Matches(@"Choose fingering[\s\S]*\[UITableViewCell\] Standard \| ✓\n\s*\[UITableViewCell\] Wide\n", screen);
			screen = TextHost.Execute("tap Wide");
			Assert.StartsWith("Fingering\n", screen);
			Assert.Equal("1 2 3 4 1 2 3 4", Fingers(screen));
			Assert.Matches(@"Standard\n\s*\[UITableViewCell\] Wide \| ✓", TextHost.Execute("tap Fingerings"));
		}

		[Fact]
		public void AFingeringSavedBySignedInUserIsListedAndAServiceDownIsReported()
		{
			// Not in a using block: the service is disposed partway through so the test can check
			// the failures.
			var service = FingeringService.Start(TimeSpan.FromMinutes(1));
			OpenFingering(service);
			TextHost.Execute("type 1 2 3 9");
			Warns("Type the fingers 1 to 5", TextHost.Execute("tap Save fingering"));
			TextHost.Execute("type 1 2 3 4 1 2 3 4");
			// The trailing newline makes the toast text match in full rather than only as a
			// prefix, unlike the error toasts checked later whose detail follows the colon.
			Warns("Sign in to save your fingering\n", TextHost.Execute("tap Save fingering"));

			Container.Instance.Get<PianoCompanion.Engine.Services.Settings>().UserProfile.Identity = "me";
			var screen = TextHost.Execute("tap Save fingering");
			Warns("Fingering saved\n", screen);
			Assert.Equal("1 2 3 4 1 2 3 4", Fingers(screen));

			Assert.Contains("[UITableViewCell] Yours: 1 2 3 4 1 2 3 4 | ✓\n", TextHost.Execute("tap Fingerings"));

			service.Dispose();
			TextHost.Execute("back");
			TextHost.Execute("type 1 2 3 1 2 3 4 5");
			Warns("The fingering could not be saved: ", TextHost.Execute("tap Save fingering"));
			screen = TextHost.Execute("tap Fingerings");
			Warns("The fingerings could not be fetched: ", screen);
			Assert.Contains("[UITableViewCell] Standard\n", screen);
		}
	}
}
