/*
 * Sends screen views, events, exceptions and campaign fields to a Google Analytics tracker, and
 * also logs events to Firebase Analytics. Init must store a tracker id first; the Tracker property
 * configures the shared default tracker on first use and then keeps reusing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;

namespace Zendelix.Helper
{
	public static class Analytics
	{
        private static string _trackerId = "";
        private static Google.Analytics.ITracker _tracker;

		/// <summary>
		/// Builds the tracker lazily and throws if Init never stored an id; on first access it also
		/// enables IDFA collection and records the device's system version as the app version.
		/// </summary>
		private static Google.Analytics.ITracker Tracker
		{
			get
			{
				if (_tracker == null)
				{
					if (string.IsNullOrWhiteSpace (_trackerId))
						throw new ArgumentNullException ("TrackerId");
					
					_tracker = Google.Analytics.GAI.SharedInstance.DefaultTracker;
				    _tracker.TrackingId = _trackerId;

				    _tracker.AllowIdfaCollection = true;
					_tracker.AppVersion = UIDevice.CurrentDevice.SystemVersion;
			    }
				return _tracker;
			}
		}
		
		/// <summary>
		/// Rejects null or blank ids; calling it again after the tracker exists changes only the
		/// stored id, not the tracker's.
		/// </summary>
		internal static void Init (string trackerId)
		{
			if (string.IsNullOrWhiteSpace (trackerId))
				throw new ArgumentNullException ("trackerId");
			
			_trackerId = trackerId;
        }
		
		public static void TrackCampaign (Foundation.NSUrl url)
		{
            if (url == null)
				throw new ArgumentNullException ("url");
			
            // A URL without a query carries no campaign data, so nothing is set.
            if (string.IsNullOrEmpty (url.Query))
				return;

		    // Convert the query to query parameters in a dictionary.
		    var query_params = url.Query.Split('&').Select(x =>
		    {
		        var index = x.IndexOf('=');
		        if (index < 0)
		            return new { k = x, v = "" };
                // Splits at the first '=', so "a=b=c" gives key "a" and value "b=c"; a pair with
                // no '=' gets an empty value, and a repeated key keeps its first value.
                return new { k = x.Substring(0, index), v = x.Substring(index + 1) };
            }).GroupBy(x => x.k).ToDictionary(x => x.Key, x => (object)x.First().v);

		    var tracker = Tracker;
			string value;
			// Each utm field present is copied into two tracker parameters; fields that are absent
			// leave earlier values as they were.
			if (query_params.ContainsKey ("utm_source"))
			{
			    value = query_params["utm_source"] as string;
                tracker.Set("&cs", value); //campaign source
                tracker.Set("&dr", value);
            }
			
			if (query_params.ContainsKey ("utm_medium"))	
			{
                value = query_params["utm_medium"] as string;
                tracker.Set("&cm", value); 
                tracker.Set("&sn", value); //social network
            }
            
			if (query_params.ContainsKey ("utm_campaign"))
            {
                value = query_params["utm_campaign"] as string;
                tracker.Set("&cn", value);
                tracker.Set("ea", value);
            }
			
			if (query_params.ContainsKey ("utm_content"))
            {
                value = query_params["utm_content"] as string;
                tracker.Set("&cc", value);
                tracker.Set("&ec", value);
            }
		}

	    /// <summary>
	    /// Sends "method:message" with the fatal flag as 1 or 0; when fatal is true, the exception
	    /// is thrown again after sending.
	    /// </summary>
	    public static void TrackException (string method, Exception ex, bool fatal=true)
		{
			var builder = Google.Analytics.DictionaryBuilder.CreateException (
				string.Format("{0}:{1}",method, ex.Message), 
				fatal ? 1 : 0);
		
			Tracker.Send (builder.Build ());
			
			if (fatal)
                throw ex;
        }
		
		public static void TrackView (string name)
		{
		    // This screen name value will remain set on the tracker and sent with subsequent hits
		    var tracker = Tracker;

		    tracker.Set (Google.Analytics.GAIFields.ScreenName, name);

		    // Manual screen tracking requires you to send a screenview manually.
		    tracker.Send (Google.Analytics.DictionaryBuilder.CreateScreenView().Build());
		}

		/// <summary>
		/// The category is the sender's runtime type name, or an empty string for a null sender.
		/// </summary>
		private static void LogFirebaseEvent (object sender, string action)
		{
			var category = sender == null ? "" : sender.GetType ().Name;
			global::Firebase.Analytics.Analytics.LogEvent (action, new Dictionary<object, object> { { "category", category } });
		}

		/// <summary>
		/// The same action goes to both Google Analytics and Firebase.
		/// </summary>
		public static void TrackEvent (object sender, string action)
		{
			var category = sender == null ? "" : sender.GetType ().Name;
			Tracker.Send (Google.Analytics.DictionaryBuilder.CreateEvent (category, action, null, null).Build ());

			LogFirebaseEvent (sender, action);
		}

		public static void Share (object item)
		{
			TrackEvent (item, "share");
		}
	}
}
