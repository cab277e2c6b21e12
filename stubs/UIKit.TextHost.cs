// Stands in for iOS itself: the text-mode host that starts the app delegate, runs the main loop
// on the calling thread and prints the screen as text.
// - Start: the data folder (env PIANOCOMPANION_DATA, else ~/.pianocompanion) becomes HOME, with
//   HOME/Documents in it; the class registered under the delegate's name is created and gets
//   FinishedLaunching.
// - Main thread: the thread that called Start. BeginInvokeOnMainThread, InvokeOnMainThread from
//   other threads, NSTimers and async continuations (a SynchronizationContext) feed its queue.
// - After each command the queue runs until empty. Timers run on a fake clock: each command lets
//   2 s of it pass, and timers due by then fire in order. Work from other threads (Task.Delay,
//   Task.Run continuations) is waited for, at most 2 s of real time, while an async void method
//   begun on the main thread is unfinished or posts keep arriving within 50 ms. Between commands
//   nothing runs on the main thread.
// - Then views that asked for it get LayoutSubviews and Draw(rect) (text drawn is kept for the
//   view), and the screen is printed: the top controller's title, then the visible views of the
//   key window, one a line, two spaces a level: "[TypeName] text".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	public static class TextHost
	{
		sealed class Line
		{
			public int Depth;
			public string Type, Text;
			public object Target;
		}

		sealed class HostContext : SynchronizationContext
		{
			public override void Post (SendOrPostCallback d, object state) => TextHost.Post (() => d (state));
			public override void Send (SendOrPostCallback d, object state) => TextHost.Send (() => d (state));
			public override SynchronizationContext CreateCopy () => this;
			// Work begun before the last Start (an earlier run in the same process) is not counted.
			readonly int _generation = TextHost._generation;
			public override void OperationStarted ()
			{
				if (_generation == TextHost._generation)
					Interlocked.Increment (ref _pending);
			}
			public override void OperationCompleted ()
			{
				if (_generation == TextHost._generation)
					Interlocked.Decrement (ref _pending);
				_posted.Set ();
			}
		}

		static readonly string OriginalHome = Environment.GetEnvironmentVariable ("HOME");
		static readonly ConcurrentQueue<Action> _queue = new ConcurrentQueue<Action> ();
		static readonly AutoResetEvent _posted = new AutoResetEvent (false);
		static readonly List<NSTimer> _timers = new List<NSTimer> ();
		static readonly List<UIModalSheet> _sheets = new List<UIModalSheet> ();
		static Thread _mainThread;
		static int _pending, _generation;
		static DateTime _clock;
		static List<string> _output = new List<string> ();
		static List<Line> _lines = new List<Line> ();
		static UIView _touchView;
		static UITouch _touch;

		static string _dataFolder;

		internal static double ClockSeconds => (_clock - new DateTime (2000, 1, 1)).TotalSeconds;

		public static string DataFolder => _dataFolder ??= DefaultDataFolder ();

		static string DefaultDataFolder ()
		{
			var folder = Environment.GetEnvironmentVariable ("PIANOCOMPANION_DATA");
			return string.IsNullOrEmpty (folder) ? Path.Combine (OriginalHome ?? Path.GetTempPath (), ".pianocompanion") : folder;
		}

		internal static void Run (string delegateClassName)
		{
			Console.OutputEncoding = Encoding.UTF8;
			if (Environment.GetEnvironmentVariable ("PIANOCOMPANION_SERVER") == "stand-in")
				Environment.SetEnvironmentVariable ("PIANOCOMPANION_SERVER", ServiceStandIn.FingeringService.Start (TimeSpan.FromHours (4), Path.Combine (DataFolder, "fingerings.json")).Url);
			Console.Write (Start (delegateClassName));
			string command;
			while ((command = Console.ReadLine ()) != null && command.Trim () != "quit")
				Console.Write (Execute (command));
		}

		public static string Start (string delegateClassName)
		{
			while (_queue.TryDequeue (out _)) { }
			_generation++;
			_pending = 0;
			lock (_timers)
				_timers.Clear ();
			_sheets.Clear ();
			_output = new List<string> ();
			_touchView = null;
			_clock = new DateTime (2000, 1, 1);
			NSUserDefaults.Reset ();
			UIApplication.Reset ();
			CoreMidi.MidiPort.Reset ();

			_dataFolder = DefaultDataFolder ();
			Directory.CreateDirectory (Path.Combine (DataFolder, "Documents"));
			Environment.SetEnvironmentVariable ("HOME", DataFolder);

			_mainThread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext (new HostContext ());

			var app = new UIApplication { ApplicationState = UIApplicationState.Active };
			UIApplication.SharedApplication = app;
			Perform (() => {
				var type = FindDelegate (delegateClassName);
				if (type == null)
					throw new TypeLoadException ("no class registered as " + delegateClassName);
				app.Delegate = (UIApplicationDelegate)Activator.CreateInstance (type);
				// Only FinishedLaunching is called, unlike iOS, where the delegate then also gets
				// OnActivated as the app becomes active.
				app.Delegate.FinishedLaunching (app, new NSDictionary ());
			});
			return Finish ();
		}

		static Type FindDelegate (string name)
		{
			// The loaded assemblies and those they reference (a test's app), that build on these stubs.
			var stubs = typeof (TextHost).Assembly.GetName ().Name;
			var assemblies = AppDomain.CurrentDomain.GetAssemblies ().ToList ();
			foreach (var reference in assemblies.ToArray ().SelectMany (a => a.GetReferencedAssemblies ()))
				try { assemblies.Add (Assembly.Load (reference)); } catch (Exception) { }
			foreach (var assembly in assemblies.Distinct ().Where (a => a.GetReferencedAssemblies ().Any (r => r.Name == stubs))) {
				Type[] types;
				try { types = assembly.GetTypes (); } catch (ReflectionTypeLoadException e) { types = e.Types.Where (t => t != null).ToArray (); }
				foreach (var type in types)
					if (typeof (UIApplicationDelegate).IsAssignableFrom (type) && type.GetCustomAttribute<RegisterAttribute> ()?.Name == name)
						return type;
			}
			return null;
		}

		public static string Execute (string command)
		{
			_output = new List<string> ();
			_mainThread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext (new HostContext ());
			Perform (() => Dispatch (command.Trim ()));
			return Finish ();
		}

		public static void Print (string line)
		{
			lock (_output)
				_output.Add (line);
		}

		internal static void Post (Action action)
		{
			if (_mainThread == null) {
				action ();
				return;
			}
			_queue.Enqueue (action);
			_posted.Set ();
		}

		internal static void Send (Action action)
		{
			if (_mainThread == null || Thread.CurrentThread == _mainThread) {
				action ();
				return;
			}
			using (var done = new ManualResetEventSlim ()) {
				Post (() => { try { action (); } finally { done.Set (); } });
				done.Wait ();
			}
		}

		internal static void AddTimer (NSTimer timer)
		{
			timer.Due = _clock.AddSeconds (timer.Interval);
			lock (_timers)
				_timers.Add (timer);
		}

		internal static void OpenSheet (UIModalSheet sheet) => _sheets.Add (sheet);
		internal static void CloseSheet (UIModalSheet sheet) => _sheets.Remove (sheet);

		static void Perform (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				while (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Print ($"! {e.GetType ().Name}: {e.Message}");
			}
		}

		static string Finish ()
		{
			RunQueue ();
			Perform (() => Render (UIApplication.SharedApplication?.KeyWindow));
			// Printed after what it logged: an exception while printing shows as a "!" line.
			var screen = Screen ();
			var sb = new StringBuilder ();
			lock (_output)
				foreach (var line in _output)
					sb.Append (line).Append ('\n');
			_output = new List<string> ();
			return sb.Append (screen).ToString ();
		}

		static void RunQueue ()
		{
			var until = _clock.AddSeconds (2);
			var started = DateTime.UtcNow;
			while (true) {
				while (_queue.TryDequeue (out var action))
					Perform (action);
				NSTimer due;
				lock (_timers) {
					_timers.RemoveAll (t => !t.IsValid);
					due = _timers.Where (t => t.Due <= until).OrderBy (t => t.Due).FirstOrDefault ();
				}
				if (due != null) {
					if (due.Due > _clock)
						_clock = due.Due;
					if (due.Repeats)
						due.Due = due.Due.AddSeconds (Math.Max (due.Interval, 0.01));
					else
						due.Invalidate ();
					Perform (() => due.Action (due));
					continue;
				}
				if ((DateTime.UtcNow - started).TotalSeconds > 2 || !_posted.WaitOne (50) && _pending <= 0)
					break;
			}
			_clock = until;
		}

		static void Render (UIView view)
		{
			if (view == null || view.Hidden || view.Alpha <= 0)
				return;
			if (view.NeedsLayout) {
				view.NeedsLayout = false;
				Perform (() => {
					view.ViewController?.ViewWillLayoutSubviews ();
					view.LayoutSubviews ();
					view.ViewController?.ViewDidLayoutSubviews ();
				});
			}
			if (view.NeedsDisplay) {
				view.NeedsDisplay = false;
				var context = new CGContext ();
				UIGraphics.PushContext (context);
				Perform (() => view.Draw (view.Bounds));
				UIGraphics.PopContext ();
				view.DrawnText = context.Texts;
			}
			foreach (var subview in view.Subviews)
				Render (subview);
		}

		static UIViewController TopController (UIViewController vc)
		{
			while (vc != null) {
				if (vc.PresentedViewController != null)
					vc = vc.PresentedViewController;
				else if (vc is UINavigationController n && n.TopViewController != null)
					vc = n.TopViewController;
				else
					break;
			}
			return vc;
		}

		static string Screen ()
		{
			_lines = new List<Line> ();
			var window = UIApplication.SharedApplication?.KeyWindow;
			var top = TopController (window?.RootViewController);
			var sb = new StringBuilder ();
			sb.Append (top?.Title ?? top?.NavigationItem.Title ?? "").Append ('\n');
			if (window != null)
				foreach (var view in window.Subviews)
					Perform (() => Show (view, 0));
			foreach (var sheet in _sheets.ToArray ()) {
				Add (0, sheet.GetType ().Name, sheet.PrintText, sheet);
				for (int i = 0; i < sheet.Buttons.Count; i++)
					Add (1, "Button", sheet.Buttons[i], (sheet, i));
			}
			foreach (var line in _lines)
				sb.Append (' ', line.Depth * 2).Append ('[').Append (line.Type).Append (']').Append (string.IsNullOrEmpty (line.Text) ? "" : " " + line.Text).Append ('\n');
			return sb.ToString ();
		}

		static void Add (int depth, string type, string text, object target) => _lines.Add (new Line { Depth = depth, Type = type, Text = (text ?? "").Replace ('\n', ' '), Target = target });

		static void Show (UIView view, int depth)
		{
			if (view.Hidden || view.Alpha <= 0)
				return;
			if (view is UINavigationBar bar && bar.Owner != null) {
				if (bar.Owner.NavigationBarHidden)
					return;
				var item = bar.Owner.TopViewController?.NavigationItem;
				Add (depth, view.GetType ().Name, bar.Owner.TopViewController?.Title ?? item?.Title, view);
				foreach (var barItem in (item?.LeftBarButtonItems ?? new UIBarButtonItem[0]).Concat (item?.RightBarButtonItems ?? new UIBarButtonItem[0]))
					Add (depth + 1, barItem.GetType ().Name, barItem.PrintText, barItem);
				return;
			}
			Add (depth, view.GetType ().Name, view.PrintText, view);
			if (view is UITableView tableView && tableView.Source != null) {
				var source = tableView.Source;
				for (nint s = 0; s < source.NumberOfSections (tableView); s++) {
					var header = source.TitleForHeader (tableView, s);
					if (!string.IsNullOrEmpty (header))
						Add (depth + 1, "Section", header, null);
					for (nint r = 0; r < source.RowsInSection (tableView, s); r++) {
						var path = NSIndexPath.FromRowSection (r, s);
						var cell = source.GetCell (tableView, path);
						if (cell == null)
							continue;
						Render (cell);
						int first = _lines.Count;
						Show (cell, depth + 1);
						if (_lines.Count > first)
							_lines[first].Target = (tableView, path);
					}
				}
			}
			if (view is UICollectionView collectionView && collectionView.DataSource != null) {
				for (nint s = 0; s < collectionView.DataSource.NumberOfSections (collectionView); s++) {
					// A section's header shows above its items.
					var header = collectionView.DataSource.GetViewForSupplementaryElement (collectionView, new NSString ("UICollectionElementKindSectionHeader"), NSIndexPath.FromItemSection (0, s));
					if (header != null) {
						Render (header);
						Show (header, depth + 1);
					}
					for (nint i = 0; i < collectionView.DataSource.GetItemsCount (collectionView, s); i++) {
						var path = NSIndexPath.FromItemSection (i, s);
						var cell = collectionView.DataSource.GetCell (collectionView, path);
						if (cell == null)
							continue;
						cell.Selected = path.Equals (collectionView.SelectedItem);
						Render (cell);
						int first = _lines.Count;
						Show (cell, depth + 1);
						// A tap or drag on what an item shows (but its controls) is one on the item.
						foreach (var line in _lines.Skip (first).Where (l => !(l.Target is UIControl)))
							line.Target = (collectionView, path);
					}
				}
			}
			foreach (var subview in view.Subviews)
				Show (subview, depth + 1);
		}

		static Line Find (string text) => TryFind (text, out var error) ?? throw new ArgumentException (error);

		static Line TryFind (string text, out string error)
		{
			var m = Regex.Match (text, @"^(.*?)#(\d+)$");
			int nth = m.Success ? int.Parse (m.Groups[2].Value) : 1;
			if (m.Success)
				text = m.Groups[1].Value.Trim ();
			foreach (var match in new Func<Line, bool>[] {
				l => l.Text == text,
				l => l.Type == text,
				l => l.Text.Contains (text, StringComparison.OrdinalIgnoreCase) })
			{
				var found = _lines.Where (l => l.Target != null).Where (match).ToList ();
				error = $"only {found.Count} match '{text}'";
				if (found.Count > 0)
					return nth <= found.Count ? found[nth - 1] : null;
			}
			error = $"nothing shows '{text}'";
			return null;
		}

		static UIView TouchTarget (UIView view)
		{
			for (var ancestor = view; ancestor != null; ancestor = ancestor.Superview)
				if (!ancestor.UserInteractionEnabled && ancestor != view)
					throw new InvalidOperationException ($"{ancestor.GetType ().Name} does not take touches");
			while (!view.UserInteractionEnabled && view.Superview != null)
				view = view.Superview;
			return view;
		}

		static void Touch (UIView view, CGPoint windowPoint, int phase)
		{
			if (phase == 0)
				_touch = new UITouch { View = view, WindowPoint = windowPoint };
			else
				_touch.WindowPoint = windowPoint;
			var set = new NSSet (_touch);
			var evt = new UIEvent { AllTouches = set };
			if (phase == 0)
				view.TouchesBegan (set, evt);
			else if (phase == 1)
				view.TouchesMoved (set, evt);
			else
				view.TouchesEnded (set, evt);
		}

		static CGPoint Point (UIView view, string x, string y)
		{
			var origin = view.WindowOrigin;
			return new CGPoint (origin.X + double.Parse (x), origin.Y + double.Parse (y));
		}

		static (UITableView, NSIndexPath) Row (string text) => Find (text).Target is ValueTuple<UITableView, NSIndexPath> row ? row : throw new ArgumentException ($"'{text}' is not a table row");

		static void Dispatch (string command)
		{
			var app = UIApplication.SharedApplication;
			var words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			var verb = words.Length == 0 ? "" : words[0];
			var rest = command.Substring (verb.Length).Trim ();
			switch (verb) {
			case "":
			case "show":
				return;
			case "tap":
				switch (Find (rest).Target) {
				case UIView view:
					var target = TouchTarget (view);
					var centre = view.ConvertPointToView (new CGPoint (view.Bounds.Width / 2, view.Bounds.Height / 2), null);
					Touch (target, centre, 0);
					Touch (target, centre, 2);
					return;
				case ValueTuple<UITableView, NSIndexPath> row:
					// The source's RowSelected is called straight away, unlike UIKit, where the
					// table view first selects the row and then tells its delegate.
					row.Item1.Source.RowSelected (row.Item1, row.Item2);
					return;
				case ValueTuple<UICollectionView, NSIndexPath> item:
					item.Item1.Tap (item.Item2);
					return;
				case UIBarButtonItem item:
					item.Click ();
					return;
				case ValueTuple<UIModalSheet, int> button:
					button.Item1.DismissWithClickedButtonIndex (button.Item2, true);
					return;
				}
				return;
			case "touch":
				if (words.Length < 4)
					break;
				var touched = Find (string.Join (" ", words.Skip (1).Take (words.Length - 3))).Target as UIView ?? throw new ArgumentException ("not a view");
				_touchView = TouchTarget (touched);
				Touch (_touchView, Point (touched, words[^2], words[^1]), 0);
				return;
			case "move":
			case "release":
				if (_touchView == null)
					throw new InvalidOperationException ("no touch");
				var point = verb == "move" && words.Length == 3 ? Point (_touch.View, words[1], words[2]) : _touch.WindowPoint;
				Touch (_touchView, point, verb == "move" ? 1 : 2);
				if (verb == "release")
					_touchView = null;
				return;
			case "type":
				var field = _lines.Select (l => l.Target is ValueTuple<UITableView, NSIndexPath> r ? r.Item1.Source.GetCell (r.Item1, r.Item2) : l.Target).OfType<UIView> ().FirstOrDefault (v => v.CanEnterText);
				if (field == null)
					throw new InvalidOperationException ("no text field shows");
				field.EnterText (rest);
				return;
			case "delete":
				var rowToDelete = Row (rest);
				rowToDelete.Item1.Source.CommitEditingStyle (rowToDelete.Item1, UITableViewCellEditingStyle.Delete, rowToDelete.Item2);
				return;
			case "drag":
				var split = Enumerable.Range (1, Math.Max (words.Length - 2, 0)).Select (i => (string.Join (" ", words.Skip (1).Take (i)), string.Join (" ", words.Skip (1 + i))))
					.FirstOrDefault (s => TryFind (s.Item1, out _)?.Target is ValueTuple<UITableView, NSIndexPath> && TryFind (s.Item2, out _)?.Target is ValueTuple<UITableView, NSIndexPath>
						|| TryFind (s.Item1, out _)?.Target is ValueTuple<UICollectionView, NSIndexPath> && TryFind (s.Item2, out _)?.Target is ValueTuple<UICollectionView, NSIndexPath>);
				if (split.Item1 == null)
					throw new ArgumentException ("drag needs two rows or items shown");
				if (Find (split.Item1).Target is ValueTuple<UICollectionView, NSIndexPath> dragged) {
					dragged.Item1.DataSource.MoveItem (dragged.Item1, dragged.Item2, (((UICollectionView, NSIndexPath))Find (split.Item2).Target).Item2);
					dragged.Item1.ReloadData ();
					return;
				}
				var from = Row (split.Item1);
				var to = Row (split.Item2);
				from.Item1.Source.MoveRow (from.Item1, from.Item2, to.Item2);
				return;
			case "back":
				// A presented controller with no navigation controller of its own (a share sheet, a
				// popover) is dismissed, as a tap outside it does; else the navigation bar goes back.
				var top = TopController (app.KeyWindow?.RootViewController);
				var owner = top;
				while (owner != null && !(owner is UINavigationController) && owner.PresentingViewController == null)
					owner = owner.ParentViewController;
				if (owner != null && !(owner is UINavigationController)) {
					owner.DismissViewController (true, null);
					return;
				}
				var nav = top?.NavigationController ?? throw new InvalidOperationException ("no navigation controller");
				nav.PopViewController (true);
				return;
			case "menu":
				// A row's edit menu (a long press), then one of its items, e.g. "menu Blues copy:".
				var action = words.Length > 2 ? words[^1] : throw new ArgumentException ("menu needs a row and an action");
				var menuRow = Row (rest.Substring (0, rest.Length - action.Length).Trim ());
				menuRow.Item1.Source.PerformAction (menuRow.Item1, new ObjCRuntime.Selector (action), menuRow.Item2, null);
				return;
			case "midi":
				CoreMidi.MidiPort.Deliver (words.Skip (1).Select (b => Convert.ToByte (b, 16)).ToArray ());
				return;
			case "background":
				app.ApplicationState = UIApplicationState.Background;
				// Only DidEnterBackground is called, unlike iOS, where the delegate first gets
				// OnResignActivation as the app leaves the foreground.
				app.Delegate.DidEnterBackground (app);
				return;
			case "foreground":
				app.ApplicationState = UIApplicationState.Active;
				// Only WillEnterForeground is called, unlike iOS, where OnActivated follows it as
				// the app becomes active again.
				app.Delegate.WillEnterForeground (app);
				return;
			case "memory":
				// Only the app delegate hears of the warning, unlike iOS, where the view
				// controllers also get DidReceiveMemoryWarning.
				app.Delegate.ReceiveMemoryWarning (app);
				return;
			}
			Print ($"? unknown command: {command} (tap, touch, move, release, type, delete, drag, menu, back, midi, background, foreground, memory, show, quit)");
		}
	}
}
