/*
 * Acts as the application-wide hub. The constructor stores the profile, app name and identifiers,
 * reads the assembly version, creates a fresh Context and publishes itself through the static
 * Instance, so the most recently built workspace is the one other code reaches. Work is moved to
 * the main thread through one shared NSObject created in the static constructor. Static colors and
 * sizes supply shared styling values, and Track sends analytics events tagged with the app name.
 */
using System;
using System.Timers;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using UIKit;
using Foundation;
using CoreGraphics;
using Google.Analytics;
using AVFoundation;

using Zendelix.Engine;
using Zendelix.Commands;
using Firebase.Analytics;

namespace Zendelix.Services
{
	public sealed class Workspace
	{
		#region FIELDS
		string _appName;
		string _appNameId;
		string _appId;
		string _analyticsId;
		string _feedbackEmail;
		IFormPresenter _formPresenter;
		Profile _profile;
		bool _initialized;
		Queue<ICommand> _postponedCommands;

		readonly Context _context;

		/// <summary>
		/// Used as the target for main-thread dispatch; it is created once in the static
		/// constructor, before any instance exists.
		/// </summary>
		static readonly NSObject Invoker;

		NSObject didBecomeActiveNotification;
		NSObject didEnterBackgroundNotification;
		NSObject audioInterruptionNotification;

		bool isAppActive;

		public string AppName {
			get { return _appName; }
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set {
				// String == compares by value, so assigning equal text changes nothing. The
				// setters below use the same guard.
				if (_appName == value)
					return;
				_appName = value;
			}
		}

		string AppNameId {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_appNameId == value)
					return;
				_appNameId = value;
			}
		}

		public string AppId {
			get { return _appId; }
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set {
				if (_appId == value)
					return;
				_appId = value;
			}
		}

		string AnalyticsId {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_analyticsId == value)
					return;
				_analyticsId = value;
			}
		}

		public string FeedbackEmail {
			[MethodImpl (MethodImplOptions.NoInlining)]
			set {
				if (_feedbackEmail == value)
					return;
				_feedbackEmail = value;
			}
		}

		public IFormPresenter FormPresenter {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void BeginInvokeOnMainThread (Action action)
		{
			// Queues the action and returns at once. The action runs later on the main thread, so
			// a null action or any exception it throws surfaces there rather than in the caller.
			Invoker.BeginInvokeOnMainThread (() => {
				action ();
			});
		}
		#endregion

		#region Profile
		public Profile Profile {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}
		#endregion

		#region PROPERTIES
		public bool IsInitiated {
			get;
			[MethodImpl (MethodImplOptions.NoInlining)]
			private set;
		}
		#endregion

		#region EVENTS
		public event EventHandler<EventArgs> EnteredBackground {
			[MethodImpl (MethodImplOptions.NoInlining)]
			add {
			}
			[MethodImpl (MethodImplOptions.NoInlining)]
			remove {
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void OnEnteredBackground (EventArgs e)
		{
		}

        public event EventHandler<EventArgs> AudioInterruptionBegan
		{
			[MethodImpl (MethodImplOptions.NoInlining)]
            add
            {
            }
			[MethodImpl (MethodImplOptions.NoInlining)]
            remove
            {
            }
        }

        public event EventHandler<EventArgs> AudioInterruptionEnded
        {
			[MethodImpl (MethodImplOptions.NoInlining)]
			add
			{
			}
			[MethodImpl (MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void OnInitiated ()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		void ExecutePostponedCommands (Context context = null)
		{
		}

		public event EventHandler<EventArgs> ConnectionError
		{
			[MethodImpl (MethodImplOptions.NoInlining)]
			add
			{
			}
			[MethodImpl (MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		protected internal void OnConnectionError (EventArgs e)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		protected internal void OnAuthenticationRequired (EventArgs e)
		{ }

		public event EventHandler<ServiceErrorEventArgs> ServiceError
		{
			[MethodImpl (MethodImplOptions.NoInlining)]
			add
			{
			}
			[MethodImpl (MethodImplOptions.NoInlining)]
			remove
			{
			}
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		protected internal void OnServiceError (ServiceErrorEventArgs e)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Feedback (object sender)
		{
		}
        #endregion

        #region Properties

        public string AppVersion {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public Context Context {
			[MethodImpl (MethodImplOptions.NoInlining)]
			get;
		}

		public static Workspace Instance { get; set; }

		public UINavigationController InAppNavigationController { get; set; }

		public PianoCompanion.Engine.Services.ChordService ChordService { get; set; }

		public PianoCompanion.Engine.Services.ScaleService ScaleService { get; set; }

		public User User { get; set; }

		/// <summary>
		/// Each color is built once at type initialization from byte components from 0 to 255 at
		/// full opacity, so every use shares the same UIColor object.
		/// </summary>
		public static UIColor PaperColor { get; } = UIColor.FromRGB (0xf4, 0xf1, 0xea);

		public static UIColor CellColor { get; } = UIColor.FromRGB (0x2f, 0x31, 0x3b);

		public static UIColor TextColor { get; } = UIColor.White;

		public static CGSize ScreenSize {
			// Read from the main screen on each access rather than cached, so it reflects the
			// bounds at the moment of the call.
			get { return UIScreen.MainScreen.Bounds.Size; }
		}

		/// <summary>
		/// These layout constants are held as nfloat and set once; the get-only properties cannot
		/// be reassigned.
		/// </summary>
		public static nfloat HeaderFontSize { get; } = 14;

		public static nfloat IconSize { get; } = 40;

		public static nfloat MenuCellWidth { get; } = 150;

		public static nfloat MenuCellHeight { get; } = 80;
		#endregion

		#region MISC
		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Rate()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void ShowAlert (string title, string message, string buttonLabel, Context context = null)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void ReportError (Exception ex)
		{
			// Passes the exception to Logger.Error without rethrowing, so the caller carries on.
			Logger.Error (ex);
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void Track (string name)
		{
			// Logs a Firebase Analytics event with the given name and one parameter, category. Its
			// value is AppName, or an empty string when no name was supplied.
			global::Firebase.Analytics.Analytics.LogEvent (name, new Dictionary<object, object> { { "category", AppName ?? "" } });
		}
		#endregion

		[MethodImpl (MethodImplOptions.NoInlining)]
		public Workspace (Profile profile, string appName = null, string appId = null, string analyticsId = null)
		{
			// The get-only Profile property and the _profile field both refer to the same object.
			Profile = _profile = profile;
			// The private setters skip the assignment when the value equals the current one; the
			// null defaults leave the fields null.
			AppName = appName;
			AppId = appId;
			AnalyticsId = analyticsId;
			AppVersion = typeof (Workspace).Assembly.GetName ().Version.ToString ();
			Context = new Context ();
			// Overwrites any earlier Instance, so building a second workspace sends every static
			// caller to the new one.
			Instance = this;
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		static Workspace ()
		{
			// Created before the type is first used, so BeginInvokeOnMainThread has a target from
			// the first call.
			Invoker = new NSObject ();
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		void HandleEnteredBackground (Foundation.NSNotification notification)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		void HandleApplicationOnActive (NSNotification notification)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		void HandleAudioSessionInterruption (object sender, AVAudioSessionInterruptionEventArgs e)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		void AwakeNotificationHandled ()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		void StayAwake ()
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		void InitApplication (NSNotification notification)
		{
		}

		[MethodImpl (MethodImplOptions.NoInlining)]
		public void InitiatedInternal ()
		{
		}
	}
}
