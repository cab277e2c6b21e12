// Stands in for iOS Foundation: NSObject (main-thread calls go to the text-mode host's queue),
// the registration attributes, URLs, bundles, sets, index paths, timers and NSUserDefaults
// (kept as JSON in the host's data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UIKit;

namespace Foundation
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public string Name { get; set; }
	}

	[AttributeUsage (AttributeTargets.All)]
	public sealed class PreserveAttribute : Attribute
	{
		public bool AllMembers;
	}

	[AttributeUsage (AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class OutletAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Property | AttributeTargets.Method)]
	public sealed class ExportAttribute : Attribute
	{
		/// <summary>
		/// The selector is dropped, unlike Xamarin's ExportAttribute, which keeps it in its
		/// Selector property.
		/// </summary>
		public ExportAttribute (string selector) { }
	}

	public class NSObject : IDisposable
	{
		public void BeginInvokeOnMainThread (Action action) => TextHost.Post (action);
		public void InvokeOnMainThread (Action action) => TextHost.Send (action);
		public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
		protected virtual void Dispose (bool disposing) { }
	}

	public class NSDictionary : NSObject
	{
	}

	public class NSSet : NSObject
	{
		readonly object[] _items;
		public NSSet (params object[] items) { _items = items; }
		public object AnyObject => _items.FirstOrDefault ();
		public T[] ToArray<T> () => _items.OfType<T> ().ToArray ();
	}

	/// <summary>
	/// Added objects go to a separate list, so AnyObject and ToArray still see only the
	/// constructor's items, whereas in an NSMutableSet added objects show in both.
	/// </summary>
	public class NSMutableSet : NSSet
	{
		readonly List<NSObject> _added = new List<NSObject> ();
		public void Add (NSObject item) => _added.Add (item);
		public bool Contains (NSObject item) => _added.Contains (item);
	}

	public class NSUrl : NSObject
	{
		public NSUrl (string url) { AbsoluteString = url; }
		public NSUrl (string path, bool isDir) { AbsoluteString = "file://" + path; }
		public string AbsoluteString { get; }
		public string Scheme => Uri.TryCreate (AbsoluteString, UriKind.Absolute, out var uri) ? uri.Scheme : null;
		public string Host => Uri.TryCreate (AbsoluteString, UriKind.Absolute, out var uri) ? uri.Host : null;
		public string Query {
			get {
				int i = AbsoluteString == null ? -1 : AbsoluteString.IndexOf ('?');
				return i < 0 ? null : AbsoluteString.Substring (i + 1);
			}
		}
		public override string ToString () => AbsoluteString;
	}

	public class NSBundle : NSObject
	{
	}

	public class NSUrlRequest : NSObject
	{
		/// <summary>
		/// Never assigned, so Url is always null here, while a Foundation NSUrlRequest carries the
		/// URL it was made for.
		/// </summary>
		public NSUrl Url { get; }
	}

	public class NSNotification : NSObject
	{
	}

	public class NSIndexSet : NSObject
	{
		public NSIndexSet (nuint index) { }
	}

	public class NSIndexPath : NSObject
	{
		public nint Section { get; private set; }
		public int Row { get; private set; }
		public static NSIndexPath FromRowSection (nint row, nint section) => new NSIndexPath { Row = (int)row, Section = section };
		public int Item => Row;
		public static NSIndexPath FromItemSection (nint item, nint section) => FromRowSection (item, section);
		public override bool Equals (object obj) => obj is NSIndexPath other && other.Row == Row && other.Section == Section;
		public override int GetHashCode () => (int)(Row * 1000 + Section);
	}

	public class NSString : NSObject
	{
		public NSString (string text) { Text = text; }
		public string Text { get; }
		public override string ToString () => Text;
	}

	public struct NSRange
	{
		public nint Location, Length;
		public NSRange (nint location, nint length) { Location = location; Length = length; }
	}

	/// <summary>
	/// AddAttribute keeps nothing and Value is never set, so it stays null; the Foundation class
	/// stores attributes per range and returns its text from Value.
	/// </summary>
	public class NSMutableAttributedString : NSObject
	{
		public string Value { get; }
		public void AddAttribute (object key, object value, NSRange range) { }
	}

	// Timers fire from the host's main loop (see TextHost).
	public class NSTimer : NSObject
	{
		internal Action<NSTimer> Action;
		internal double Interval;
		internal bool Repeats;
		internal DateTime Due;
		public bool IsValid { get; private set; } = true;
		public static NSTimer CreateScheduledTimer (TimeSpan when, Action<NSTimer> action)
		{
			var timer = new NSTimer { Action = action, Interval = when.TotalSeconds };
			TextHost.AddTimer (timer);
			return timer;
		}
		public void Invalidate () { IsValid = false; }
	}

	// Values live in memory and in userdefaults.json in the host's data folder, written on each set.
	public class NSUserDefaults : NSObject
	{
		static NSUserDefaults _standard;
		readonly Dictionary<string, string> _values = new Dictionary<string, string> ();
		string _file;

		public static NSUserDefaults StandardUserDefaults => _standard ??= Load ();

		internal static void Reset () { _standard = null; }

		static NSUserDefaults Load ()
		{
			var defaults = new NSUserDefaults { _file = Path.Combine (TextHost.DataFolder, "userdefaults.json") };
			if (File.Exists (defaults._file)) {
				var read = JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (defaults._file));
				foreach (var kv in read)
					defaults._values[kv.Key] = kv.Value;
			}
			return defaults;
		}

		void Set (string key, string value)
		{
			if (value == null)
				_values.Remove (key);
			else
				_values[key] = value;
			Synchronize ();
		}

		public bool Synchronize ()
		{
			Directory.CreateDirectory (Path.GetDirectoryName (_file));
			File.WriteAllText (_file, JsonSerializer.Serialize (_values));
			return true;
		}

		public string StringForKey (string key) => _values.TryGetValue (key, out var value) ? value : null;
		public void SetString (string value, string key) => Set (key, value);
		public bool BoolForKey (string key) => StringForKey (key) == "True";
		public void RemoveObject (string key) => Set (key, null);
	}

	public class NSValue : NSObject
	{
		public CoreGraphics.CGPoint CGPointValue { get; private set; }
		public static NSValue FromCGPoint (CoreGraphics.CGPoint point) => new NSValue { CGPointValue = point };
	}
}
