/*
 * The app's addresses: the pages the main menu's toolbar opens, and the Zendelix web service's
 * address, which the environment variable PIANOCOMPANION_SERVER may point elsewhere (a local
 * server on this machine, by default).
 */
using System;

namespace PianoCompanion
{
	public sealed class AppSettings
	{
		public static AppSettings Vars { get; } = new AppSettings();

		public static AppSettings Instance
		{
			get { return Vars; }
		}

		public string FacebookAddress { get; } = "https://www.facebook.com/";

		public string TwitterAddress { get; } = "https://twitter.com/";

		public string ItunesAppAddress { get; } = "itms-apps://itunes.apple.com/app/?action=write-review";

		public string ZendelixItunesAppAddress { get; } = "itms-apps://itunes.apple.com/developer/";

		public string MasterServerURL => Environment.GetEnvironmentVariable("PIANOCOMPANION_SERVER") ?? "http://localhost:5080/";
	}

	/// <summary>
	/// Base of the screens built on MvvmCross bindings; the main menu puts its overlay on such a
	/// parent's view.
	/// </summary>
	public class BaseMvxViewController : UIKit.UIViewController
	{
	}
}
