// Stands in for the analytics libraries: Google Analytics (Google.Analytics), Firebase
// (Firebase.Analytics) and Fabric (FabricSdk). Every call is accepted and dropped.
// Crashlytics is in Crashlytics.cs.
using System.Collections.Generic;
using Foundation;

namespace Google.Analytics
{
	public interface ITracker
	{
		string TrackingId { get; set; }
		bool AllowIdfaCollection { get; set; }
		string AppVersion { get; set; }
		void Set (string parameterName, string value);
		void Send (NSDictionary parameters);
	}

	public class GAI
	{
		sealed class Tracker : ITracker
		{
			public string TrackingId { get; set; }
			public bool AllowIdfaCollection { get; set; }
			public string AppVersion { get; set; }
			public void Set (string parameterName, string value) { }
			public void Send (NSDictionary parameters) { }
		}

		public static GAI SharedInstance { get; } = new GAI ();
		public ITracker DefaultTracker { get; } = new Tracker ();
	}

	public static class GAIFields
	{
		public static readonly string ScreenName = "&cd";
	}

	public class DictionaryBuilder
	{
		public static DictionaryBuilder CreateException (string description, int fatal) => new DictionaryBuilder ();
		public static DictionaryBuilder CreateScreenView () => new DictionaryBuilder ();
		public static DictionaryBuilder CreateEvent (string category, string action, string label, object value) => new DictionaryBuilder ();
		/// <summary>
		/// Build returns an empty dictionary whichever factory made the builder and whatever it was
		/// given, whereas the Google Analytics GAIDictionaryBuilder returns the hit's fields.
		/// </summary>
		public NSDictionary Build () => new NSDictionary ();
	}
}

namespace Firebase.Analytics
{
	public static class Analytics
	{
		public static void LogEvent (string name, Dictionary<object, object> parameters) { }
	}
}

namespace FabricSdk
{
	public interface IKit
	{
	}

	public class Kit : IKit
	{
	}
}
