// Stands in for iOS UIKit: application, screen, device, colours, fonts, images, views, controls,
// tables, alerts and view controllers, as plain objects. Nothing is rendered: TextHost
// (UIKit.TextHost.cs) prints the view tree as text and turns typed commands into touches.
using System;
using System.Collections.Generic;
using System.Linq;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace UIKit
{
	public enum UIApplicationState { Active, Background = 2 }
	public enum UIImageRenderingMode { AlwaysOriginal = 1 }
	public enum UIUserInterfaceIdiom { Phone, Pad }
	public enum UIInterfaceOrientation { Portrait = 1, PortraitUpsideDown, LandscapeRight, LandscapeLeft }
	public enum UIDeviceOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft }
	public enum UITextAlignment { Center = 1 }
	public enum UIViewContentMode { ScaleAspectFill = 2 }
	[Flags] public enum UIViewAutoresizing { FlexibleLeftMargin = 1, FlexibleRightMargin = 4, FlexibleTopMargin = 8, FlexibleBottomMargin = 32 }
	[Flags] public enum UIViewAnimationOptions { TransitionNone = 0, BeginFromCurrentState = 4, CurveEaseOut = 2 << 16, CurveLinear = 3 << 16 }
	[Flags] public enum UIControlState { Normal = 0, Highlighted = 1, Disabled = 2, Selected = 4 }
	[Flags] public enum UIControlEvent { TouchDown = 1, TouchUpInside = 64, AllTouchEvents = 4095 }
	[Flags] public enum UIRectEdge { None = 0, All = 15 }
	public enum UIBarButtonSystemItem { Done, Cancel, Edit, Add = 4, Action = 9 }
	public enum UIBarButtonItemStyle { Plain }
	public enum UIAlertViewStyle { Default }
	public enum UIActivityIndicatorViewStyle { WhiteLarge, White }
	[Flags] public enum UIAccessibilityTrait : long { Selected = 8 }
	public enum UITableViewCellStyle { Default, Value1, Subtitle = 3 }
	public enum UITableViewCellEditingStyle { Delete = 1 }
	public enum UITableViewRowAnimation { Fade, None = 5 }
	public enum UITableViewStyle { Plain, Grouped }
	public enum UITableViewCellSeparatorStyle { None }
	public enum UIReturnKeyType { Search = 6 }
	public enum UIKeyboardType { Default }
	public enum UITableViewScrollPosition { None, Top, Middle, Bottom }
	public struct UIEdgeInsets
	{
		public nfloat Top, Left, Bottom, Right;
		public UIEdgeInsets (nfloat top, nfloat left, nfloat bottom, nfloat right) { Top = top; Left = left; Bottom = bottom; Right = right; }
	}
	public enum UITableViewCellAccessory { None, DisclosureIndicator }
	public enum UIWebViewNavigationType { }

	public static class UIDeviceOrientationExtensions
	{
		public static bool IsPortrait (this UIDeviceOrientation orientation) => orientation == UIDeviceOrientation.Portrait || orientation == UIDeviceOrientation.PortraitUpsideDown;
		public static bool IsPortrait (this UIInterfaceOrientation orientation) => orientation == UIInterfaceOrientation.Portrait || orientation == UIInterfaceOrientation.PortraitUpsideDown;
		public static bool IsLandscape (this UIInterfaceOrientation orientation) => orientation == UIInterfaceOrientation.LandscapeLeft || orientation == UIInterfaceOrientation.LandscapeRight;
	}

	public static class UIStringDrawing
	{
		/// <summary>
		/// Width is estimated as 0.6 of the point size per character and height as 1.2 of the point
		/// size, unlike UIKit, which measures the text with the font's real glyph metrics.
		/// </summary>
		public static CGSize StringSize (this string text, UIFont font) => new CGSize (text.Length * font.PointSize * 0.6, font.PointSize * 1.2);
		// One line as wide as the text, then as many lines as the width allows.
		public static CGSize StringSize (this string text, UIFont font, CGSize constrainedToSize)
		{
			var oneLine = text.StringSize (font);
			return oneLine.Width <= constrainedToSize.Width ? oneLine : new CGSize (constrainedToSize.Width, oneLine.Height * Math.Ceiling (oneLine.Width / constrainedToSize.Width));
		}
		public static CGSize StringSize (this UIView view, string text, UIFont font, CGSize constrainedToSize) => text.StringSize (font, constrainedToSize);
		public static CGSize DrawString (this string text, CGRect rect, UIFont font)
		{
			UIGraphics.GetCurrentContext ()?.DrawString (text, rect, font);
			return text.StringSize (font, rect.Size);
		}
	}

	public class UIApplication : NSObject
	{
		static nint _lastTask;
		public static UIApplication SharedApplication { get; internal set; }
		public static bool CheckForIllegalCrossThreadCalls { get; set; }
		public UIApplicationDelegate Delegate { get; internal set; }
		public UIApplicationState ApplicationState { get; internal set; }
		public UIWindow KeyWindow { get; internal set; }
		/// <summary>
		/// Always reports landscape-left in this stub, unlike UIKit, which reports the orientation
		/// the status bar is actually in.
		/// </summary>
		public UIInterfaceOrientation StatusBarOrientation => UIInterfaceOrientation.LandscapeLeft;
		public CGRect StatusBarFrame => new CGRect (0, 0, UIScreen.MainScreen.Bounds.Width, 20);

		/// <summary>
		/// Hands control to TextHost and ignores the principal class name, unlike UIKit, which
		/// starts the native run loop with UIApplicationMain.
		/// </summary>
		public static void Main (string[] args, string principalClassName, string delegateClassName) => TextHost.Run (delegateClassName);

		internal static void Reset () { _lastTask = 0; }

		public bool OpenUrl (NSUrl url)
		{
			// Only prints the link and always returns true, unlike UIKit, which asks the system to
			// open the URL and returns whether that succeeded.
			TextHost.Print ("open " + url);
			return true;
		}

		public nint BeginBackgroundTask (Action expirationHandler)
		{
			var id = ++_lastTask;
			TextHost.Print ($"background task {id} begun");
			return id;
		}

		public void EndBackgroundTask (nint taskId) => TextHost.Print ($"background task {taskId} ended");
	}

	public class UIApplicationDelegate : NSObject
	{
		public virtual bool FinishedLaunching (UIApplication application, NSDictionary launchOptions) => true;
		public virtual void DidEnterBackground (UIApplication application) { }
		public virtual void WillEnterForeground (UIApplication application) { }
		public virtual void ReceiveMemoryWarning (UIApplication application) { }
		public UIWindow GetWindow () => UIApplication.SharedApplication?.KeyWindow;
	}

	public class UIScreen : NSObject
	{
		public static UIScreen MainScreen { get; } = new UIScreen ();
		/// <summary>
		/// A fixed 1024 by 768 screen in this stub, unlike UIKit, which reports the bounds of the
		/// device's real screen.
		/// </summary>
		public CGRect Bounds => new CGRect (0, 0, 1024, 768);
	}

	public class UIDevice : NSObject
	{
		public static UIDevice CurrentDevice { get; } = new UIDevice ();
		/// <summary>
		/// Idiom, system version and orientation are fixed in this stub (a pad on 12.0, held
		/// landscape-left), whatever the host machine is, unlike UIKit, which reads them from the
		/// running device.
		/// </summary>
		public UIUserInterfaceIdiom UserInterfaceIdiom => UIUserInterfaceIdiom.Pad;
		public string SystemVersion => "12.0";
		public UIDeviceOrientation Orientation => UIDeviceOrientation.LandscapeLeft;
		public bool CheckSystemVersion (int major, int minor) => new Version (major, minor) <= new Version (SystemVersion);
	}

	public class UIColor : NSObject
	{
		readonly nfloat R, G, B, A;
		public UIColor (nfloat red, nfloat green, nfloat blue, nfloat alpha) { R = red; G = green; B = blue; A = alpha; }
		public static UIColor FromRGB (int red, int green, int blue) => FromRGBA (red, green, blue, 255);
		/// <summary>
		/// Gives plain opaque white and ignores the image, unlike UIKit, which makes a colour that
		/// tiles the image.
		/// </summary>
		public static UIColor FromPatternImage (UIImage image) => new UIColor (1, 1, 1, 1);
		public static UIColor FromRGBA (int red, int green, int blue, int alpha) => new UIColor (red / 255f, green / 255f, blue / 255f, alpha / 255f);
		public static UIColor FromRGBA (nfloat red, nfloat green, nfloat blue, nfloat alpha) => new UIColor (red, green, blue, alpha);
		public static UIColor White => new UIColor (1, 1, 1, 1);
		public static UIColor Black => new UIColor (0, 0, 0, 1);
		public static UIColor Clear => new UIColor (0, 0, 0, 0);
		public static UIColor FromWhiteAlpha (nfloat white, nfloat alpha) => new UIColor (white, white, white, alpha);
		public static UIColor Red => new UIColor (1, 0, 0, 1);
		public static UIColor Orange => new UIColor (1, 0.5f, 0, 1);
		public static UIColor LightGray => new UIColor (2 / 3f, 2 / 3f, 2 / 3f, 1);
		public static UIColor DarkGray => new UIColor (1 / 3f, 1 / 3f, 1 / 3f, 1);
		public CGColor CGColor => new CGColor (R, G, B, A);
	}

	public static class UIStringAttributeKey
	{
		public static readonly string Font = "NSFont";
	}

	public enum UIFontWeight { Heavy }
	public class UITextAttributes { public UIFont Font; }

	public class UIFont : NSObject
	{
		public string Name { get; private set; }
		public nfloat PointSize { get; private set; }
		public static UIFont FromName (string name, nfloat size) => new UIFont { Name = name, PointSize = size };
		public static UIFont SystemFontOfSize (nfloat size) => FromName ("System", size);
		public static UIFont BoldSystemFontOfSize (nfloat size) => FromName ("System-Bold", size);
		public static UIFont SystemFontOfSize (nfloat size, UIFontWeight weight) => FromName ("System-" + weight, size);
		public static UIFont PreferredBody => SystemFontOfSize (17);
	}

	// A blank image that keeps its name: there is no art.
	public class UIImage : NSObject
	{
		public string Name { get; private set; }
		public CGSize Size { get; private set; }
		public UIImage (string name) { Name = name; }
		internal UIImage (string name, CGSize size) { Name = name; Size = size; }
		/// <summary>
		/// Always returns an image, even for a name that has no art, unlike UIKit, where FromBundle
		/// gives null when no such image exists.
		/// </summary>
		public static UIImage FromBundle (string name) => new UIImage (name);
		public static UIImage FromFile (string filename) => new UIImage (filename);
		public UIImage ImageWithRenderingMode (UIImageRenderingMode mode) => this;
		public CGImage CGImage => new CGImage { Name = Name };
		public UIImage CreateResizableImage (UIEdgeInsets capInsets) => this;
	}

	public static class UIGraphics
	{
		[ThreadStatic] static Stack<CGContext> _contexts;
		static Stack<CGContext> Contexts => _contexts ??= new Stack<CGContext> ();
		internal static void PushContext (CGContext context) => Contexts.Push (context);
		internal static void PopContext () => Contexts.Pop ();
		public static CGContext GetCurrentContext () => Contexts.Count == 0 ? null : Contexts.Peek ();
		/// <summary>
		/// Ignores the opaque and scale arguments; the new context only records its size and the
		/// text drawn into it.
		/// </summary>
		public static void BeginImageContextWithOptions (CGSize size, bool opaque, nfloat scale) => PushContext (new CGContext { Size = size });
		public static UIImage GetImageFromCurrentImageContext () => new UIImage (string.Join (" ", Contexts.Peek ().Texts), Contexts.Peek ().Size);
		public static void EndImageContext () => PopContext ();
	}

	public class UIEvent : NSObject
	{
		public NSSet AllTouches { get; internal set; }
	}

	public class UITouch : NSObject
	{
		internal CGPoint WindowPoint;
		public UIView View { get; internal set; }
		public CGPoint LocationInView (UIView view) => view == null ? WindowPoint : view.ConvertPointFromWindow (WindowPoint);
		/// <summary>
		/// Always 1 in this stub, unlike UIKit, where a double tap reports 2.
		/// </summary>
		public int TapCount => 1;
	}

	public class UIView : NSObject
	{
		CGRect _frame;
		CALayer _layer;
		internal readonly List<UIView> _subviews = new List<UIView> ();
		internal bool NeedsLayout = true, NeedsDisplay = true;
		internal List<string> DrawnText = new List<string> ();
		internal UIViewController ViewController;

		public UIView () { }
		public UIView (CGRect frame) { _frame = frame; }
		public UIView (IntPtr handle) { }

		public virtual CGRect Frame {
			get => _frame;
			set {
				if (value.Size.Width != _frame.Size.Width || value.Size.Height != _frame.Size.Height)
					SetNeedsLayout ();
				_frame = value;
			}
		}
		public CGRect Bounds {
			get => new CGRect (0, 0, _frame.Width, _frame.Height);
			set => Frame = new CGRect (_frame.X, _frame.Y, value.Width, value.Height);
		}
		public CGPoint Center {
			get => new CGPoint (_frame.X + _frame.Width / 2, _frame.Y + _frame.Height / 2);
			set => _frame.Location = new CGPoint (value.X - _frame.Width / 2, value.Y - _frame.Height / 2);
		}
		public UIView Superview { get; private set; }
		public UIView[] Subviews => _subviews.ToArray ();
		public UIColor BackgroundColor { get; set; }
		public bool Hidden { get; set; }
		public bool Opaque { get; set; }
		public bool AccessibilityElementsHidden { get; set; }
		public nfloat Alpha { get; set; } = 1;
		public virtual bool UserInteractionEnabled { get; set; } = true;
		public CGAffineTransform Transform { get; set; }
		public bool MultipleTouchEnabled { get; set; }
		public bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;
		public nint Tag { get; set; }
		public UIViewAutoresizing AutoresizingMask { get; set; }
		public bool AutosizesSubviews { get; set; } = true;
		public UIViewContentMode ContentMode { get; set; }
		public CALayer Layer => _layer ??= new CALayer ();
		public virtual string AccessibilityLabel { get; set; }
		public virtual string AccessibilityValue { get; set; }
		public bool IsAccessibilityElement { get; set; }
		public virtual UIAccessibilityTrait AccessibilityTraits { get; set; }
		public UIWindow Window {
			get {
				var root = this;
				while (root.Superview != null)
					root = root.Superview;
				return root as UIWindow;
			}
		}

		public void AddSubviews (params UIView[] views) { foreach (var view in views) AddSubview (view); }
		// A view is told when its superview changes, once a move.
		public void AddSubview (UIView view)
		{
			view.Superview?._subviews.Remove (view);
			view.Superview = this;
			_subviews.Add (view);
			SetNeedsLayout ();
			view.MovedToSuperview ();
		}

		public void Add (UIView view) => AddSubview (view);

		// Constraints are kept by no one: views here are placed by their frames.
		public void AddConstraints (NSLayoutConstraint[] constraints) { }
		public void RemoveConstraints (NSLayoutConstraint[] constraints) { }
		public NSLayoutConstraint[] Constraints => new NSLayoutConstraint[0];
		/// <summary>
		/// Always returns true and resigns nothing, unlike UIKit, which looks for a first responder
		/// in the view's subtree and asks it to resign.
		/// </summary>
		public bool EndEditing (bool force) => true;

		public void BringSubviewToFront (UIView view)
		{
			if (_subviews.Remove (view))
				_subviews.Add (view);
		}

		public void RemoveFromSuperview ()
		{
			if (Superview == null)
				return;
			Superview._subviews.Remove (this);
			Superview = null;
			MovedToSuperview ();
		}

		public void SetNeedsLayout () { NeedsLayout = true; }
		public void SetNeedsDisplay () { NeedsDisplay = true; }
		public void LayoutIfNeeded ()
		{
			if (NeedsLayout) {
				NeedsLayout = false;
				LayoutSubviews ();
			}
		}
		public virtual void LayoutSubviews () { }
		public virtual void MovedToSuperview () { }
		public virtual void Draw (CGRect rect) { }
		public virtual void TouchesBegan (NSSet touches, UIEvent evt) { }
		public virtual void TouchesMoved (NSSet touches, UIEvent evt) { }
		public virtual void TouchesEnded (NSSet touches, UIEvent evt) { }
		public virtual void TouchesCancelled (NSSet touches, UIEvent evt) { }

		// The text the screen print shows after the type name.
		internal virtual string PrintText => string.Join (" ", DrawnText);

		internal virtual CGPoint ContentOrigin => CGPoint.Empty;
		internal virtual bool CanEnterText => false;
		internal virtual void EnterText (string text) { }

		internal CGPoint WindowOrigin {
			get {
				nfloat x = 0, y = 0;
				for (var view = this; view != null; view = view.Superview) {
					x += view._frame.X;
					y += view._frame.Y;
					if (view.Superview != null) {
						x -= view.Superview.ContentOrigin.X;
						y -= view.Superview.ContentOrigin.Y;
					}
				}
				return new CGPoint (x, y);
			}
		}

		internal CGPoint ConvertPointFromWindow (CGPoint point)
		{
			var origin = WindowOrigin;
			return new CGPoint (point.X - origin.X, point.Y - origin.Y);
		}

		public CGPoint ConvertPointToView (CGPoint point, UIView toView)
		{
			var origin = WindowOrigin;
			var inWindow = new CGPoint (point.X + origin.X, point.Y + origin.Y);
			return toView == null ? inWindow : toView.ConvertPointFromWindow (inWindow);
		}

		/// <summary>
		/// Both overloads run the animation block and then the completion at once, on the calling
		/// thread, unlike UIKit, which animates over the duration, honours the delay, and calls the
		/// completion later with a finished flag.
		/// </summary>
		public static void Animate (double duration, Action animation, Action completion) { animation (); completion?.Invoke (); }
		public static void Animate (double duration, double delay, UIViewAnimationOptions options, Action animation, Action completion) { animation (); completion?.Invoke (); }
	}

	public class UIWindow : UIView
	{
		UIViewController _root;
		public UIWindow (CGRect frame) : base (frame) { }
		public UIViewController RootViewController {
			get => _root;
			set {
				_root?.View.RemoveFromSuperview ();
				_root = value;
				if (value != null) {
					value.View.Frame = Bounds;
					AddSubview (value.View);
					value.Appear ();
				}
			}
		}
		public void MakeKeyAndVisible ()
		{
			if (UIApplication.SharedApplication != null)
				UIApplication.SharedApplication.KeyWindow = this;
		}
	}

	public class UIScrollView : UIView
	{
		public UIScrollView () { }
		public UIScrollView (CGRect frame) : base (frame) { }
		public UIScrollView (IntPtr handle) : base (handle) { }
		public nfloat MaximumZoomScale { get; set; } = 1;
		public nfloat MinimumZoomScale { get; set; } = 1;
		public nfloat ZoomScale { get; set; } = 1;
		public CGSize ContentSize { get; set; }
		public CGPoint ContentOffset { get; set; }
		internal override CGPoint ContentOrigin => ContentOffset;
	}

	public class UILabel : UIView
	{
		public UILabel () { UserInteractionEnabled = false; }
		public UILabel (CGRect frame) : base (frame) { UserInteractionEnabled = false; }
		public string Text { get; set; }
		public UIFont Font { get; set; }
		public UIColor TextColor { get; set; }
		public UITextAlignment TextAlignment { get; set; }
		public nint Lines { get; set; } = 1;
		public bool AdjustsFontSizeToFitWidth { get; set; }
		public nfloat MinimumFontSize { get; set; }
		public virtual void DrawText (CGRect rect) { }
		// A line of 20 points, 8 points a character.
		public CGSize SizeThatFits (CGSize size) => new CGSize ((Text ?? "").Length * 8, 20);
		internal override string PrintText => Text ?? "";
	}

	public class UIImageView : UIView
	{
		public UIImageView () { UserInteractionEnabled = false; }
		public UIImage Image { get; set; }
		internal override string PrintText => Image?.Name ?? base.PrintText;
	}

	public class UIActivityIndicatorView : UIView
	{
		public UIActivityIndicatorView (UIActivityIndicatorViewStyle style) { }
		public bool HidesWhenStopped { get; set; }
		public void StartAnimating () { }
	}

	// A text field: its text and colour, and the change/editing events its owner raises.
	public class UITextField : UIControl
	{
		public string Text { get; set; }
		public UIColor TextColor { get; set; }
		public event EventHandler Changed, EditingDidBegin, EditingDidEnd;
	}

	public class UIControl : UIView
	{
		readonly List<(EventHandler handler, UIControlEvent events)> _targets = new List<(EventHandler, UIControlEvent)> ();
		public UIControl () { }
		public UIControl (CGRect frame) : base (frame) { }
		public bool Enabled { get; set; } = true;
		public bool Selected { get; set; }
		public bool Highlighted { get; set; }
		public virtual UIControlState State => (Selected ? UIControlState.Selected : 0) | (Highlighted ? UIControlState.Highlighted : 0) | (Enabled ? 0 : UIControlState.Disabled);
		public event EventHandler TouchDown;
		public event EventHandler TouchUpInside;

		public void AddTarget (EventHandler notification, UIControlEvent events) => _targets.Add ((notification, events));

		// Raises the events and the targets registered for any of the given events, each once; a
		// target for all touch events runs at touch-down and again at touch-up, as on iOS.
		public void SendActionForControlEvents (UIControlEvent events)
		{
			if ((events & UIControlEvent.TouchDown) != 0)
				TouchDown?.Invoke (this, EventArgs.Empty);
			if ((events & UIControlEvent.TouchUpInside) != 0)
				TouchUpInside?.Invoke (this, EventArgs.Empty);
			foreach (var target in _targets.ToArray ())
				if ((target.events & events) != 0)
					target.handler (this, EventArgs.Empty);
		}

		public override void TouchesBegan (NSSet touches, UIEvent evt)
		{
			if (Enabled) {
				Highlighted = true;
				SendActionForControlEvents (UIControlEvent.TouchDown);
			}
		}

		public override void TouchesEnded (NSSet touches, UIEvent evt)
		{
			if (Enabled && Highlighted) {
				Highlighted = false;
				SendActionForControlEvents (UIControlEvent.TouchUpInside);
			}
		}

		public override void TouchesCancelled (NSSet touches, UIEvent evt) { Highlighted = false; }
	}

	public class UIButton : UIControl
	{
		readonly Dictionary<UIControlState, string> _titles = new Dictionary<UIControlState, string> ();
		readonly Dictionary<UIControlState, UIImage> _images = new Dictionary<UIControlState, UIImage> ();
		public UIButton () { }
		public UIButton (CGRect frame) : base (frame) { }
		public UILabel TitleLabel { get; } = new UILabel ();
		public void SetTitle (string title, UIControlState forState) => _titles[forState] = title;
		public void SetImage (UIImage image, UIControlState forState) => _images[forState] = image;
		public void SetBackgroundImage (UIImage image, UIControlState forState) { }
		public UIFont Font { get; set; }
		public UIEdgeInsets ImageEdgeInsets { get; set; }
		public void SetTitleColor (UIColor color, UIControlState forState) { }
		public string Title (UIControlState state) => _titles.TryGetValue (state, out var title) ? title : null;
		public string CurrentTitle => Title (State) ?? Title (UIControlState.Normal);
		public UIImage CurrentImage => (_images.TryGetValue (State, out var image) ? image : null) ?? (_images.TryGetValue (UIControlState.Normal, out var normal) ? normal : null);
		internal override string PrintText => (CurrentTitle ?? CurrentImage?.Name ?? "") + (Selected ? " (selected)" : "");
	}

	// Each segment is a child view showing its title: tapping it selects it and raises ValueChanged.
	public class UISegmentedControl : UIControl
	{
		public UISegmentedControl (params string[] items) { foreach (var title in items) AddSubview (new Segment { Text = title }); }
		public UISegmentedControl (CGRect frame) : base (frame) { }
		public nint SelectedSegment { get; set; } = -1;
		public void SetTitleTextAttributes (UITextAttributes attributes, UIControlState state) { }
		public UIColor TintColor { get; set; }
		public event EventHandler ValueChanged;
		internal override string PrintText => string.Join (" ", Subviews.OfType<Segment> ().Select ((s, i) => i == SelectedSegment ? "[" + s.Text + "]" : s.Text));
		public void RemoveAllSegments () { foreach (var segment in Subviews.OfType<Segment> ().ToArray ()) segment.RemoveFromSuperview (); }
		/// <summary>
		/// Ignores the position and always appends the segment at the end, unlike UIKit, which
		/// inserts it at the given index.
		/// </summary>
		public void InsertSegment (string title, nint pos, bool animated) => AddSubview (new Segment { Text = title });
		sealed class Segment : UILabel
		{
			public Segment () { UserInteractionEnabled = true; }
			public override void TouchesEnded (NSSet touches, UIEvent evt)
			{
				var owner = (UISegmentedControl)Superview;
				owner.SelectedSegment = Array.IndexOf (owner.Subviews, this);
				owner.ValueChanged?.Invoke (owner, EventArgs.Empty);
			}
		}
	}

	public class UIPickerView : UIView
	{
	}

	public class UIPickerViewModel : NSObject
	{
		public virtual void Selected (UIPickerView pickerView, nint row, nint component) { }
	}

	public class UIMenuController : NSObject
	{
	}

	public class UISearchBar : UIView
	{
		public string Text { get; set; }
		public UISearchBarDelegate Delegate { get; set; }
		internal override string PrintText => Text ?? "";
		internal override bool CanEnterText => true;
		internal override void EnterText (string text)
		{
			Text = text;
			Delegate?.TextChanged (this, text);
		}
	}

	public class UISearchBarDelegate : NSObject
	{
		public virtual void OnEditingStarted (UISearchBar searchBar) { }
		public virtual void OnEditingStopped (UISearchBar searchBar) { }
		public virtual void TextChanged (UISearchBar searchBar, string searchText) { }
		public virtual void CancelButtonClicked (UISearchBar searchBar) { }
		public virtual void SearchButtonClicked (UISearchBar searchBar) { }
	}

	// Loads nothing (so ShouldStartLoad is never asked) and prints the last script evaluated.
	public class UIWebView : UIView
	{
		public string LastScript { get; private set; }
		public Func<UIWebView, NSUrlRequest, UIWebViewNavigationType, bool> ShouldStartLoad { get; set; }
		public void LoadHtmlString (string html, NSUrl baseUrl) { }
		public string EvaluateJavascript (string script) { LastScript = script; return ""; }
		internal override string PrintText => LastScript ?? "";
	}

	public class UINavigationBar : UIView
	{
		internal UINavigationController Owner;
		public UINavigationBar (CGRect frame) : base (frame) { }
		public UIColor TintColor { get; set; }
	}

	public class UIBarButtonItem : NSObject
	{
		public UIBarButtonItem () { }
		public UIBarButtonItem (UIImage image, UIBarButtonItemStyle style, EventHandler handler) { Image = image; Clicked += handler; }
		public UIBarButtonItem (string title, UIBarButtonItemStyle style, EventHandler handler) { Title = title; Clicked += handler; }
		public UIBarButtonItem (UIBarButtonSystemItem systemItem, EventHandler handler) { SystemItem = systemItem; Clicked += handler; }
		public UIBarButtonItem (UIBarButtonSystemItem systemItem) { SystemItem = systemItem; }
		public UIBarButtonItem (UIView customView) { }
		public string AccessibilityValue { get; set; }
		public UIEdgeInsets ImageInsets { get; set; }
		public string Title { get; set; }
		public UIImage Image { get; set; }
		public UIBarButtonSystemItem? SystemItem { get; }
		public ObjCRuntime.Selector Action { get; set; }
		public bool Enabled { get; set; } = true;
		public event EventHandler Clicked;
		internal void Click () { if (Enabled) Clicked?.Invoke (this, EventArgs.Empty); }
		internal string PrintText => Title ?? Image?.Name ?? SystemItem?.ToString () ?? "";
	}

	public class UINavigationItem : NSObject
	{
		public string Title { get; set; }
		public bool HidesBackButton { get; set; }
		public UIBarButtonItem[] RightBarButtonItems { get; set; }
		public UIBarButtonItem[] LeftBarButtonItems { get; set; }
		public UIBarButtonItem RightBarButtonItem { get => RightBarButtonItems?.FirstOrDefault (); set => RightBarButtonItems = value == null ? null : new[] { value }; }
		public void SetRightBarButtonItems (UIBarButtonItem[] items, bool animated) => RightBarButtonItems = items;
		public UIBarButtonItem LeftBarButtonItem { get => LeftBarButtonItems?.FirstOrDefault (); set => LeftBarButtonItems = value == null ? null : new[] { value }; }
		public bool LeftItemsSupplementBackButton { get; set; }
		public void SetLeftBarButtonItem (UIBarButtonItem item, bool animated) => LeftBarButtonItem = item;
		public void SetRightBarButtonItem (UIBarButtonItem item, bool animated) => RightBarButtonItem = item;
	}

	public class UIButtonEventArgs : EventArgs
	{
		public UIButtonEventArgs (nint buttonIndex) { ButtonIndex = buttonIndex; }
		public nint ButtonIndex { get; }
	}

	// Shared by UIAlertView and UIActionSheet: the host prints an open one and taps its buttons.
	public abstract class UIModalSheet : UIView
	{
		internal readonly List<string> Buttons = new List<string> ();
		public string Title { get; set; }
		public string Message { get; set; }
		public nint CancelButtonIndex { get; set; } = -1;
		public event EventHandler<UIButtonEventArgs> Clicked;
		public nint AddButton (string title) { Buttons.Add (title); return Buttons.Count - 1; }
		internal void Open () => TextHost.OpenSheet (this);
		protected override void Dispose (bool disposing) => TextHost.CloseSheet (this);
		public void DismissWithClickedButtonIndex (nint index, bool animated)
		{
			TextHost.CloseSheet (this);
			Clicked?.Invoke (this, new UIButtonEventArgs (index));
		}
		internal override string PrintText => string.Join (" — ", new[] { Title, Message }.Where (s => !string.IsNullOrEmpty (s)));
	}

	public class UIAlertView : UIModalSheet
	{
		public UIAlertViewStyle AlertViewStyle { get; set; }
		public void Show () => Open ();
	}

	public enum UIAlertActionStyle { Default, Cancel }

	public class UIAlertAction : NSObject
	{
		internal Action<UIAlertAction> Handler;
		public string Title { get; private set; }
		public UIAlertActionStyle Style { get; private set; }
		public static UIAlertAction Create (string title, UIAlertActionStyle style, Action<UIAlertAction> handler) => new UIAlertAction { Title = title, Style = style, Handler = handler };
	}

	public enum UIAlertControllerStyle { Alert = 1 }

	// Presented, an alert shows a button per action: a tap dismisses it and runs the action's handler.
	public class UIAlertController : UIViewController
	{
		readonly List<UIAlertAction> _actions = new List<UIAlertAction> ();
		/// <summary>
		/// Keeps only the title and drops the message and the preferred style, unlike UIKit, which
		/// shows the message under the title.
		/// </summary>
		public static UIAlertController Create (string title, string message, UIAlertControllerStyle preferredStyle) => new UIAlertController { Title = title };
		public void AddAction (UIAlertAction action) => _actions.Add (action);
		public override void LoadView ()
		{
			View = new UIView (UIScreen.MainScreen.Bounds);
			foreach (var action in _actions) {
				var button = new UIButton ();
				button.SetTitle (action.Title, UIControlState.Normal);
				button.TouchUpInside += (s, e) => DismissViewController (true, () => action.Handler?.Invoke (action));
				View.AddSubview (button);
			}
		}
	}

	public enum UIActionSheetStyle { Default }

	// Other buttons come first, then the cancel button, as on iOS.
	public class UIActionSheet : UIModalSheet
	{
		public UIActionSheet () { }
		public UIActionSheet (string title) { Title = title; }
		/// <summary>
		/// The destructive title and the delegate are ignored in this stub, unlike UIKit, which
		/// adds a destructive button and sends button events to the delegate.
		/// </summary>
		public UIActionSheet (string title, object sheetDelegate, string cancelTitle, string destroy, params string[] otherTitles)
		{
			Title = title;
			foreach (var otherTitle in otherTitles)
				AddButton (otherTitle);
			if (cancelTitle != null)
				CancelButtonIndex = AddButton (cancelTitle);
		}
		public nint DestructiveButtonIndex { get; set; } = -1;
		public nint ButtonCount => Buttons.Count;
		public UIActionSheetStyle Style { get; set; }
		public void ShowInView (UIView view) => Open ();
		public void ShowFrom (UIBarButtonItem item, bool animated) => Open ();
		public void ShowFromRect (CGRect rect, UIView inView, bool animated) => Open ();
	}

	// The share sheet: the host prints it as a label listing the items it offers.
	public class UIActivityViewController : UIViewController
	{
		readonly NSObject[] _items;
		public UIActivityViewController (NSObject[] activityItems, UIActivity[] applicationActivities) { _items = activityItems; }
		public override void LoadView () => View = new UILabel { Text = "Share: " + string.Join (", ", _items.Select (i => i.ToString ())) };
	}

	public class UIActivity : NSObject
	{
	}

	public enum UIPopoverArrowDirection
	{
		Left = 4,
		Any = 15
	}

	// A popover shows its content over the key window's screen, as a presented controller does.
	public class UIPopoverController : NSObject
	{
		readonly UIViewController _content;
		public UIPopoverController (UIViewController content) { _content = content; }
		public void Dismiss (bool animated) => _content.DismissViewController (animated, null);
		public void PresentFromRect (CGRect rect, UIView view, UIPopoverArrowDirection arrowDirections, bool animated)
		{
			var root = UIApplication.SharedApplication.KeyWindow.RootViewController;
			root.PresentViewController (_content, animated, null);
			// Presented as a full modal over the root controller and then shrunk to a fixed 320 by
			// 44 frame under the rect, unlike UIKit, which sizes a popover by its content and
			// draws an arrow toward the rect.
			_content.View.Frame = new CGRect (rect.X, rect.Bottom, 320, 44);
		}
	}

	public interface IUIPopoverPresentationControllerDelegate { }
	public class UIPopoverPresentationController : NSObject { }
	public class UISlider : UIControl { public float Value { get; set; } }
	public class UIProgressView : UIView { }
	public class UINib : NSObject { public static UINib FromName (string name, NSBundle bundle) => new UINib (); }

	public enum NSLayoutAttribute { NoAttribute = 0, Left = 1, Top = 3, Width = 7, CenterX = 9 }
	public enum NSLayoutRelation { Equal = 0 }

	public class NSLayoutConstraint : NSObject
	{
		public nfloat Constant { get; set; }
		/// <summary>
		/// Keeps only the constant in this stub; the views, attributes, relation and multiplier are
		/// dropped, so the constraint relates nothing.
		/// </summary>
		public static NSLayoutConstraint Create (NSObject view1, NSLayoutAttribute attribute1, NSLayoutRelation relation, NSObject view2, NSLayoutAttribute attribute2, nfloat multiplier, nfloat constant) => new NSLayoutConstraint { Constant = constant };
	}

	public class UIViewController : NSObject
	{
		UIView _view;
		UIViewController _parent;
		internal readonly List<UIViewController> _children = new List<UIViewController> ();
		UINavigationItem _navigationItem;

		public UIViewController () { }
		public bool HidesBottomBarWhenPushed { get; set; }
		public NSObject TransitioningDelegate { get; set; }

		public UIView View {
			get {
				if (_view == null) {
					LoadView ();
					if (_view == null)
						View = new UIView (UIScreen.MainScreen.Bounds);
					ViewDidLoad ();
				}
				return _view;
			}
			set {
				_view = value;
				if (value != null)
					value.ViewController = this;
			}
		}
		public bool IsViewLoaded => _view != null;
		public void LoadViewIfNeeded () => _ = View;
		public UIView ViewIfLoaded => _view;
		public virtual string Title { get; set; }
		public virtual UINavigationItem NavigationItem => _navigationItem ??= new UINavigationItem ();
		public UIBarButtonItem EditButtonItem => _editButtonItem ??= new UIBarButtonItem (UIBarButtonSystemItem.Edit);
		UIBarButtonItem _editButtonItem;
		public UIViewController ParentViewController => _parent;
		public UIViewController PresentedViewController { get; private set; }
		public UIViewController PresentingViewController { get; private set; }
		public virtual UINavigationController NavigationController {
			get {
				for (var ancestor = _parent; ancestor != null; ancestor = ancestor._parent)
					if (ancestor is UINavigationController navigation)
						return navigation;
				return PresentingViewController?.NavigationController;
			}
		}
		public virtual UIRectEdge EdgesForExtendedLayout { get; set; } = UIRectEdge.All;

		public virtual void LoadView () { }
		public virtual void ViewDidLoad () { }
		public virtual void ViewWillAppear (bool animated) { }
		public virtual void ViewDidAppear (bool animated) { }
		public virtual void ViewWillDisappear (bool animated) { }
		public virtual void ViewDidDisappear (bool animated) { }
		public virtual void ViewWillLayoutSubviews () { }
		public virtual void ViewDidLayoutSubviews () { }
		public virtual void DidReceiveMemoryWarning () { }
		public virtual void DidRotate (UIInterfaceOrientation fromInterfaceOrientation) { }
		public virtual void WillAnimateRotation (UIInterfaceOrientation toInterfaceOrientation, double duration) { }
		public UIInterfaceOrientation InterfaceOrientation => UIApplication.SharedApplication.StatusBarOrientation;
		public UIViewController SplitViewController {
			get {
				for (var ancestor = _parent; ancestor != null; ancestor = ancestor._parent)
					if (ancestor is MTSplitViewLib.MTSplitViewController)
						return ancestor;
				return null;
			}
		}
		public virtual void WillMoveToParentViewController (UIViewController parent) { }
		public virtual void DidMoveToParentViewController (UIViewController parent) { }

		// The controllers whose views show now inside this one (for appearance calls and the print).
		internal virtual IEnumerable<UIViewController> ShownChildren => _children;

		internal void Appear ()
		{
			ViewWillAppear (false);
			foreach (var child in ShownChildren.ToArray ())
				child.Appear ();
			ViewDidAppear (false);
		}

		internal void Disappear ()
		{
			ViewWillDisappear (false);
			foreach (var child in ShownChildren.ToArray ())
				child.Disappear ();
			ViewDidDisappear (false);
		}

		public void AddChildViewController (UIViewController child)
		{
			child.RemoveFromParentViewController ();
			child._parent = this;
			_children.Add (child);
		}

		public void RemoveFromParentViewController ()
		{
			_parent?._children.Remove (this);
			_parent = null;
		}

		public void PresentViewController (UIViewController controller, bool animated, Action completion)
		{
			PresentedViewController = controller;
			controller.PresentingViewController = this;
			var window = UIApplication.SharedApplication?.KeyWindow;
			controller.View.Frame = UIScreen.MainScreen.Bounds;
			window?.AddSubview (controller.View);
			controller.Appear ();
			completion?.Invoke ();
		}

		public void PresentModalViewController (UIViewController controller, bool animated) => PresentViewController (controller, animated, null);
		public void DismissModalViewController (bool animated) => DismissViewController (animated, null);
		public void DismissModalViewControllerAnimated (bool animated) => DismissViewController (animated, null);

		public void DismissViewController (bool animated, Action completion)
		{
			var shown = PresentedViewController ?? this;
			// A controller inside a presented one (a navigation controller's) dismisses that one.
			while (shown.PresentingViewController == null && shown.ParentViewController != null)
				shown = shown.ParentViewController;
			var presenter = shown.PresentingViewController;
			if (presenter != null) {
				shown.Disappear ();
				shown.View.RemoveFromSuperview ();
				presenter.PresentedViewController = null;
				shown.PresentingViewController = null;
			}
			completion?.Invoke ();
		}
	}

	public class UINavigationController : UIViewController
	{
		public UINavigationController () { }
		public UINavigationController (UIViewController rootViewController) { PushViewController (rootViewController, false); }
		UINavigationBar _bar;
		/// <summary>
		/// Fixed at 20 points down and 1024 points wide, whatever the size of the controller's
		/// view.
		/// </summary>
		public UINavigationBar NavigationBar => _bar ??= new UINavigationBar (new CGRect (0, 20, 1024, 44)) { Owner = this };
		public bool NavigationBarHidden { get; set; }
		public UIViewController TopViewController => _children.LastOrDefault ();
		public UIViewController[] ViewControllers => _children.ToArray ();
		internal override IEnumerable<UIViewController> ShownChildren => _children.Skip (_children.Count - 1);
		bool InWindow => IsViewLoaded && View.Window != null;

		public override void LoadView ()
		{
			View = new UIView (UIScreen.MainScreen.Bounds);
			View.AddSubview (NavigationBar);
			if (TopViewController != null)
				Show (TopViewController);
		}

		void Show (UIViewController controller)
		{
			var y = NavigationBar.Frame.Bottom;
			controller.View.Frame = new CGRect (0, y, View.Frame.Width, View.Frame.Height - y);
			View.AddSubview (controller.View);
		}

		public void PushViewController (UIViewController viewController, bool animated)
		{
			var top = TopViewController;
			bool shown = InWindow;
			if (shown && top != null)
				top.Disappear ();
			top?.View.RemoveFromSuperview ();
			AddChildViewController (viewController);
			if (IsViewLoaded)
				Show (viewController);
			if (shown)
				viewController.Appear ();
			viewController.DidMoveToParentViewController (this);
		}

		public UIViewController PopViewController (bool animated)
		{
			if (_children.Count < 2)
				return null;
			var top = TopViewController;
			bool shown = InWindow;
			if (shown)
				top.Disappear ();
			top.View.RemoveFromSuperview ();
			top.WillMoveToParentViewController (null);
			top.RemoveFromParentViewController ();
			Show (TopViewController);
			if (shown)
				TopViewController.Appear ();
			top.DidMoveToParentViewController (null);
			return top;
		}
	}

	public class UITableViewController : UIViewController
	{
		public UITableViewController () { }
		public UITableView TableView { get; set; }
		public override void LoadView ()
		{
			TableView = new UITableView (UIScreen.MainScreen.Bounds);
			View = TableView;
		}
	}

	public class UITableViewCell : UIView
	{
		public UITableViewCell () { }
		public UITableViewCell (UITableViewCellStyle style, string reuseIdentifier) { }
		public static UIFont DefaultFont => UIFont.SystemFontOfSize (17);
		public UILabel TextLabel { get; } = new UILabel ();
		public UILabel DetailTextLabel { get; } = new UILabel ();
		public void SetHighlighted (bool highlighted, bool animated) { }
		/// <summary>
		/// The cell itself stands in for its content view, so subviews added to ContentView become
		/// direct children of the cell, unlike UIKit, which uses a separate content subview.
		/// </summary>
		public UIView ContentView => this;
		public UIView BackgroundView { get; set; }
		public UITableViewCellAccessory Accessory { get; set; }
		internal override string PrintText => string.Join (" | ", new[] { TextLabel.Text, DetailTextLabel.Text }.Where (s => !string.IsNullOrEmpty (s)));
	}

	public class UITableViewSource : NSObject
	{
		public virtual nint NumberOfSections (UITableView tableView) => 1;
		public virtual nint RowsInSection (UITableView tableview, nint section) => 0;
		public virtual UITableViewCell GetCell (UITableView tableView, NSIndexPath indexPath) => null;
		public virtual string TitleForHeader (UITableView tableView, nint section) => null;
		public virtual void RowSelected (UITableView tableView, NSIndexPath indexPath) { }
		public virtual void AccessoryButtonTapped (UITableView tableView, NSIndexPath indexPath) { }
		public virtual void CommitEditingStyle (UITableView tableView, UITableViewCellEditingStyle editingStyle, NSIndexPath indexPath) { }
		public virtual void MoveRow (UITableView tableView, NSIndexPath sourceIndexPath, NSIndexPath destinationIndexPath) { }
		public virtual void PerformAction (UITableView tableView, ObjCRuntime.Selector action, NSIndexPath indexPath, NSObject sender) { }
	}

	// Rows are asked of the source when the screen is printed.
	public class UITableView : UIScrollView
	{
		public UITableView () { }
		public UITableView (CGRect frame) : base (frame) { }
		public void RegisterClassForCellReuse (Type cellType, string reuseIdentifier) { }
		public void RegisterNibForCellReuse (UINib nib, string reuseIdentifier) { }
		public UITableViewCell CellAt (NSIndexPath path) => Source?.GetCell (this, path);
		public void RegisterClassForCellReuse (Type cellType, Foundation.NSString reuseIdentifier) { }
		public UITableViewSource Source { get; set; }
		public UIView TableHeaderView { get; set; }
		public UIView TableFooterView { get; set; }
		public bool AllowsSelectionDuringEditing { get; set; }
		public UIView BackgroundView { get; set; }
		public UIColor SeparatorColor { get; set; }
		public UITableViewCellSeparatorStyle SeparatorStyle { get; set; }
		public void ReloadData () => SetNeedsLayout ();
		public NSIndexPath IndexPathForSelectedRow { get; private set; }
		public void SelectRow (NSIndexPath indexPath, bool animated, UITableViewScrollPosition scrollPosition) => IndexPathForSelectedRow = indexPath;
		/// <summary>
		/// Clears the selection whatever index path is given, unlike UIKit, which deselects only
		/// the row that is named.
		/// </summary>
		public void DeselectRow (NSIndexPath indexPath, bool animated) => IndexPathForSelectedRow = null;
		public bool Editing { get; set; }
		public void SetEditing (bool editing, bool animated) => Editing = editing;
		public void ReloadSections (NSIndexSet sections, UITableViewRowAnimation animation) => ReloadData ();
		public nfloat RowHeight { get; set; }
		public nfloat EstimatedRowHeight { get; set; }
		public void ReloadRows (NSIndexPath[] atIndexPaths, UITableViewRowAnimation withRowAnimation) => ReloadData ();
		/// <summary>
		/// Does nothing here, so ContentOffset stays where it is, unlike UIKit, which scrolls the
		/// row into view.
		/// </summary>
		public void ScrollToRow (NSIndexPath indexPath, UITableViewScrollPosition atScrollPosition, bool animated) { }
		public nint NumberOfRowsInSection (nint section) => Source?.RowsInSection (this, section) ?? 0;
	}

	[Flags] public enum UICollectionViewScrollPosition { CenteredVertically = 2 }

	public class UICollectionReusableView : UIView
	{
	}

	public class UICollectionViewCell : UICollectionReusableView
	{
		public UICollectionViewCell () { }
		public UIView ContentView => this;
		public UIView BackgroundView { get; set; }
		public bool Selected { get; set; }
		internal override string PrintText => Selected ? "(selected)" : base.PrintText;
	}

	public class UICollectionViewLayout : NSObject { }

	public class UICollectionViewFlowLayout : UICollectionViewLayout
	{
		public CGSize ItemSize { get; set; }
	}

	public class UICollectionViewDataSource : NSObject
	{
		public virtual nint NumberOfSections (UICollectionView collectionView) => 1;
		public virtual nint GetItemsCount (UICollectionView collectionView, nint section) => 0;
		public virtual UICollectionViewCell GetCell (UICollectionView collectionView, NSIndexPath indexPath) => null;
		public virtual void MoveItem (UICollectionView collectionView, NSIndexPath sourceIndexPath, NSIndexPath destinationIndexPath) { }
		public virtual UICollectionReusableView GetViewForSupplementaryElement (UICollectionView collectionView, NSString elementKind, NSIndexPath indexPath) => null;
	}

	public class UICollectionViewDelegate : NSObject
	{
		public virtual void ItemSelected (UICollectionView collectionView, NSIndexPath indexPath) { }
		public virtual void ItemDeselected (UICollectionView collectionView, NSIndexPath indexPath) { }
		public virtual void PerformAction (UICollectionView collectionView, ObjCRuntime.Selector action, NSIndexPath indexPath, NSObject sender) { }
	}

	// Data source and delegate in one.
	public class UICollectionViewSource : UICollectionViewDataSource
	{
		public virtual void ItemSelected (UICollectionView collectionView, NSIndexPath indexPath) { }
		public virtual void ItemDeselected (UICollectionView collectionView, NSIndexPath indexPath) { }
	}

	// Items are asked of the data source when the screen is printed; cells are made from the registered class.
	public class UICollectionView : UIScrollView
	{
		readonly Dictionary<string, Type> _cellTypes = new Dictionary<string, Type> ();
		public UICollectionView () { }
		public UICollectionView (CGRect frame, UICollectionViewLayout layout) : base (frame) { CollectionViewLayout = layout; }
		public UICollectionViewLayout CollectionViewLayout { get; set; }
		public UICollectionViewDataSource DataSource { get; set; }
		public UICollectionViewDelegate Delegate { get; set; }
		public UICollectionViewSource Source { get => DataSource as UICollectionViewSource; set => DataSource = value; }
		public UIView BackgroundView { get; set; }
		public bool ShowsVerticalScrollIndicator { get; set; }
		public bool ShowsHorizontalScrollIndicator { get; set; }
		public NSIndexPath SelectedItem { get; private set; }
		public void RegisterClassForCell (Type cellType, NSString reuseIdentifier) => _cellTypes[reuseIdentifier.Text] = cellType;
		/// <summary>
		/// Builds a new cell from the registered type on every call, unlike UIKit, which reuses
		/// cells that have scrolled off the screen.
		/// </summary>
		public UICollectionViewCell DequeueReusableCell (NSString reuseIdentifier, NSIndexPath indexPath) => (UICollectionViewCell)Activator.CreateInstance (_cellTypes[reuseIdentifier.Text]);
		public nint NumberOfItemsInSection (nint section) => DataSource?.GetItemsCount (this, section) ?? 0;
		public UICollectionViewCell CellForItem (NSIndexPath indexPath) => DataSource?.GetCell (this, indexPath);
		public void ReloadData () => SetNeedsLayout ();
		public void SelectItem (NSIndexPath indexPath, bool animated, UICollectionViewScrollPosition scrollPosition) => SelectedItem = indexPath;
		public void DeselectItem (NSIndexPath indexPath, bool animated) => SelectedItem = null;

		// A tap on an item: selected, then told to the delegate.
		internal void Tap (NSIndexPath indexPath)
		{
			if (SelectedItem != null && !SelectedItem.Equals (indexPath)) {
				Delegate?.ItemDeselected (this, SelectedItem);
				Source?.ItemDeselected (this, SelectedItem);
			}
			SelectedItem = indexPath;
			Delegate?.ItemSelected (this, indexPath);
			Source?.ItemSelected (this, indexPath);
		}
	}

	public class UICollectionViewController : UIViewController
	{
		readonly UICollectionViewLayout _layout;
		public UICollectionViewController () : this (new UICollectionViewFlowLayout ()) { }
		public UICollectionViewController (UICollectionViewLayout layout) { _layout = layout; }
		public UICollectionView CollectionView { get; set; }
		public override void LoadView ()
		{
			CollectionView = new UICollectionView (UIScreen.MainScreen.Bounds, _layout);
			View = CollectionView;
		}
	}
	public class UISwitch : UIControl
	{
		public bool On { get; set; }
		public event EventHandler ValueChanged;
		internal override string PrintText => On ? "on" : "off";
		public override void TouchesEnded (NSSet touches, UIEvent evt)
		{
			base.TouchesEnded (touches, evt);
			On = !On;
			ValueChanged?.Invoke (this, EventArgs.Empty);
		}
	}

	public interface IUICollectionViewDataSource { }
}
