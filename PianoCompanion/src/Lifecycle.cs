/*
 * What the app delegate's lifecycle callbacks lean on: work queued for later on the main thread,
 * the view pools keyed by type, and the notices fetched from the Zendelix web service.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Foundation;
using UIKit;

namespace PianoCompanion
{
	/// <summary>
	/// Runs work on the main loop after a delay; Pizzas are the items it has produced and not yet
	/// handed to the song group.
	/// </summary>
	public static class ConsoleOnlyBackgroundWork
	{
		public static int[] Pizzas { get; set; } = new int[0];

		public static void Enqueue(Action work, TimeSpan delay)
		{
			NSTimer.CreateScheduledTimer(delay, t => work());
		}
	}

	/// <summary>
	/// Runs a block on the main thread once the current work is done.
	/// </summary>
	public static class Postpone
	{
		public static void Enqueue(Action block)
		{
			new NSObject().BeginInvokeOnMainThread(block);
		}
	}

	/// <summary>
	/// Keeps up to a number of views of one type for reuse, creating a new one when none is
	/// available.
	/// </summary>
	public sealed class ObjectPool
	{
		readonly Type _type;
		readonly int _size;
		readonly Stack<object> _available = new Stack<object>();

		public ObjectPool(Type type, int size)
		{
			_type = type;
			_size = size;
		}

		public int AvailableCount
		{
			get { return _available.Count; }
		}

		public object GetObject()
		{
			return _available.Count > 0 ? _available.Pop() : Activator.CreateInstance(_type);
		}

		public void Return(object item)
		{
			if (_available.Count < _size)
				_available.Push(item);
		}

		/// <summary>
		/// Parks the pooled views (true) or brings them back into use (false).
		/// </summary>
		public void Sitting(bool sitting)
		{
			foreach (var item in _available)
				_type.GetMethod("Sitting").Invoke(item, new object[] { sitting });
		}
	}

	public static class ColorHelper
	{
		public static UIColor BackgroundBackForDark { get; } = UIColor.Black;
	}

	/// <summary>
	/// The keys of the outside services the app calls; none is used by this build's services.
	/// </summary>
	public static class ApiKeyList
	{
		public static IDictionary<string, string> Keys { get; } = new Dictionary<string, string>();

		public static void Initialize()
		{
			Keys.Clear();
		}
	}

	/// <summary>
	/// Fetches the notices the Zendelix web service has for the user.
	/// </summary>
	public sealed class NotificationController
	{
		public static NotificationController Instance { get; } = new NotificationController();

		public async void GetNotifications(Action<string, Exception> callback)
		{
			try
			{
				using (var client = new HttpClient())
					callback(await client.GetStringAsync(AppSettings.Instance.MasterServerURL + "notifications"), null);
			}
			catch (Exception ex)
			{
				callback(null, ex);
			}
		}
	}
}
