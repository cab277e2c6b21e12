using System;
using System.IO;
using UIKit;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PianoCompanion.Tests
{
	/// <summary>
	/// Starts the app through its delegate as the host does, on a data folder of its own.
	/// </summary>
	public static class AppHost
	{
		public static string NewDataFolder()
		{
			return Path.Combine(Path.GetTempPath(), "pianocompanion-tests-" + Guid.NewGuid().ToString("N"));
		}

		public static string Start(string dataFolder = null)
		{
			dataFolder = dataFolder ?? NewDataFolder();
			Environment.SetEnvironmentVariable("PIANOCOMPANION_DATA", dataFolder);
			GC.KeepAlive(typeof(AppDelegate));
			return TextHost.Start("AppDelegate");
		}
	}
}
