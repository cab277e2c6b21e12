/*
 * Serves as the base for the app's screens. It captures the workspace context when it is built and
 * offers screen-geometry helpers: device idiom, orientation, screen sides and navigation bar
 * heights. It also shows modal alerts. UIKit appearance callbacks are routed into the Ex methods
 * along with a flag that is true only the first time. When the controller leaves a parent and is
 * not embedded, the ControllerDismissed callback runs. On disposal, CleanController unbinds events
 * and clears the bar buttons unless a dialog was presented.
 */
using System;
using CoreGraphics;

using Foundation;
using UIKit;

using PianoCompanion.Engine.Services;
using PianoCompanion.Engine.Sequencer;
using Zendelix.Services;
using PianoCompanion.Engine;
using PianoCompanion.Controls;
using PianoCompanion.Helper;
using Zendelix.Controls;

namespace PianoCompanion
{
    #region BaseUIViewController
    public partial class BaseUIViewController : UIViewController
    {
        /// <summary>
        /// Cleared after the first ViewWillAppear, so ViewWillAppearEx sees true only once;
        /// ViewWillDisappear passes its current value as well.
        /// </summary>
        private bool IsFirstLoad = true;
        /// <summary>
        /// Cleared after the first ViewDidAppear; ViewDidDisappear passes its current value, so any
        /// disappearance after the first appearance gets false.
        /// </summary>
        private bool IsFirstDidLoad = true;
        /// <summary>
        /// While true, CleanController returns at once and leaves events and bar buttons bound.
        /// </summary>
        protected bool _dialogWasPresented = false;
        /// <summary>
        /// When set, removal from a parent controller does not count as a dismissal.
        /// </summary>
        private bool _isEmbedded;
        /// <summary>
        /// Invoked by OnControllerDismissed; if it is null, nothing happens.
        /// </summary>
        private System.Action _controllerDismissed;
        private BarButtonManager _barButtonManager;

        /// <summary>
        /// Makes OffsetY report the navigation bar height, and lets the EdgesForExtendedLayout
        /// setter turn None into All on iPhone.
        /// </summary>
        private bool _isWithSplitViewer;
        public bool IsEmbedded
        {
            set
            {
                _isEmbedded = value;
            }
        }
        public System.Action ControllerDismissed
        {
            set
            {
                _controllerDismissed = value;
            }
        }
        public BaseUIViewController()
        {
            // Both constructors keep the context the workspace holds at construction time; a
            // context set on the workspace later is not seen here.
            constructorInit(Workspace.Instance.Context);
        }

        private Context _context;

        private void constructorInit(Context context)
        {
            _context = context;
        }

        public static bool UserInterfaceIdiomIsPhone
        {
            // iPad and every other idiom count as not phone.
            get { return UIDevice.CurrentDevice.UserInterfaceIdiom == UIUserInterfaceIdiom.Phone; }
        }

        /// <summary>
        /// From iOS 8 on, the screen's bounds follow the interface orientation.
        /// </summary>
        public static bool IsBoundsOriented()
        {
            return UIDevice.CurrentDevice.CheckSystemVersion(8, 0);
        }

        public BaseUIViewController(string iosTitle, NSBundle bundle)
        {
            Title = iosTitle;

            constructorInit(Workspace.Instance.Context);
        }

        public virtual BarButtonManager BarButtonManager
        {
            get
            {
                return _barButtonManager;
            }
            set
            {
                _barButtonManager = value;
            }
        }
        public bool IsWithSplitViewer
        {
            set
            {
                _isWithSplitViewer = value;
            }
        }
        /// <returns>additional offset Y</returns>
        public nfloat OffsetY
        {
            get
            {
                // Needs both a navigation controller and split-viewer mode; for example, a
                // 44-point bar gives an offset of 44, and any other case gives 0.
                if (NavigationController != null && _isWithSplitViewer)
                {
                    return NavigationController.NavigationBar.Bounds.Height;
                }
                return 0;
            }
        }
        /// <summary>The room above the screen's content: none unless the screen has controls there.</summary>
        protected virtual nfloat GetTopContentPadding()
        {
            return 0;
        }
        /// <summary>The offset under the navigation bar when the screen is shown with a split viewer.</summary>
        protected nfloat CurrentNavBarAdjustment
        {
            get { return OffsetY; }
        }
        public virtual BaseSplitViewController SplitContainer
        {
            get
            {
                // Returns null here, so InSplitController is false unless a derived class
                // overrides this.
                return null;
            }
        }
        public sealed override UIRectEdge EdgesForExtendedLayout
        {
            set
            {
                // On iPhone with a split viewer, a request for no extended edges becomes All.
                // IsWithSplitViewer must be set before this setter runs for the swap to apply.
                if (value == UIRectEdge.None && IsIphone && _isWithSplitViewer)
                    base.EdgesForExtendedLayout = UIRectEdge.All;
                else
                    base.EdgesForExtendedLayout = value;
            }
        }
        public virtual void UnbindEvents()
        {
        }
        public static void Alert(string title, string message = "")
        {
            const string okStr = "OK";
            // With a null title, the message moves into the title slot and the message is dropped,
            // so Alert(null, "text") still shows the text.
            if (title == null)
            {
                title = message;
                message = null;
            }

            var alertView = new UIAlertView
            {
                AlertViewStyle = UIAlertViewStyle.Default,
                Message = message,
                Title = title
            };
            // The single OK button only dismisses the alert; no handler is attached.
            alertView.AddButton(okStr);
            alertView.Show();
        }
        public sealed override void DidMoveToParentViewController(UIViewController parent)
        {
            // UIKit passes a null parent when the controller is removed, for example when it is
            // popped; embedded controllers skip the callback.
            if (!_isEmbedded && parent == null)
            {
                OnControllerDismissed();
            }
            base.DidMoveToParentViewController(parent);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Cleanup runs only when disposing is true, so a finalizer-driven call touches
                // neither event handlers nor bar buttons.
                CleanController();
            }
            base.Dispose(disposing);
        }

        public static void AreYouSureDialog(System.Action okPressed, string messageOverride = null)
        {
            var result = new UIAlertView()
            {
                Title = "Are you sure?",
                AlertViewStyle = UIAlertViewStyle.Default,
                Message = messageOverride ?? "If you continue, it cannot be undone.",
            };
            result.AddButton("No");
            result.AddButton("Yes");
            result.Show();
            // The handler is attached after Show, which is fine because Clicked fires only on a
            // tap.
            result.Clicked += (s, e) =>
            {
                // Index 1 is Yes, the second button added; No (index 0) does nothing.
                if (e.ButtonIndex == 1)
                {
                    okPressed();
                }
            };
        }

        public static void RedirectToFull(object sender)
        {
            // Builds a new payment service on every call, reading settings from the container, and
            // starts buying the all-in-one product.
            new PaymentService(Container.Instance.Get<ISettingsManager>()).Buy(ProductType.AllInOne);
        }

        public static bool IsIphone
        {
            get
            {
                return UserInterfaceIdiomIsPhone;
            }
        }
        public bool InSplitController
        {
            get
            {
                return SplitContainer != null;
            }
        }

        public static bool IsLandscape
        {
            get
            {
                // The value stays null when the status bar orientation is neither landscape nor
                // portrait; then the screen's width against its height decides.
                bool?  mayBeLandscape = null;
                var statusBarOrientation = UIApplication.SharedApplication.StatusBarOrientation;
                if (statusBarOrientation.IsLandscape())
                {
                    mayBeLandscape = true;
                }
                else if (statusBarOrientation.IsPortrait())
                {
                    mayBeLandscape = false;
                }

                return mayBeLandscape ?? ScreenWidth > ScreenHeight;
            }
        }

        public static nfloat ScreenHeight
        {
            get
            {
                var screenSize = UIScreen.MainScreen.Bounds.Size;
                // Before iOS 8 the main screen's bounds stay in portrait, so the sides are
                // swapped: ScreenHeight gives the portrait width and ScreenWidth the portrait
                // height.
                if (IsBoundsOriented())
                {
                    return screenSize.Height;
                }

                return screenSize.Width;
            }
        }

        protected UINavigationController ContainerNavigationController {
            get {
                // Falls back to the workspace's in-app navigation controller when this controller
                // is not in a navigation stack; both can be null.
                return NavigationController ?? Zendelix.Services.Workspace.Instance.InAppNavigationController;
            }
        }

        public nfloat NavigationBarHeightIfVisible
        {
            get
            {
                // Only phones count the bar, so on iPad this is 0 even when a bar is visible.
                if (!UserInterfaceIdiomIsPhone)
                {
                    return 0f;
                }
                var navigationController = ContainerNavigationController;
                if (navigationController == null) {
                    return 0f;
                }
                // A hidden bar gives 0; otherwise the bar's current frame height is used.
                return navigationController.NavigationBarHidden ? 0f : navigationController.NavigationBar.Frame.Size.Height;
            }
        }
        public nfloat NavigationBarHeight
        {
            get
            {
                // Unlike NavigationBarHeightIfVisible, this counts the bar even when it is hidden
                // and on any idiom; it is 0 only when there is no container.
                return ContainerNavigationController?.NavigationBar.Frame.Size.Height ?? 0f;
            }
        }
        public nfloat UserAreaHeight
        {
            get
            {
                // The bar height plus the status bar height, for example 44 + 20 = 64 points; a
                // hidden bar is still included.
                return (NavigationBarHeight + UIApplication.SharedApplication.StatusBarFrame.Height);
            }
        }

        public static nfloat ScreenWidth
        {
            get
            {
                var screenSize = UIScreen.MainScreen.Bounds.Size;
                if (IsBoundsOriented())
                {
                    return screenSize.Width;
                }

                return screenSize.Height;
            }
        }

        public Workspace Workspace
        {
            get
            {
                // Each call reads the singleton again rather than caching it.
                return Workspace.Instance;
            }
        }
        public ChordService ChordService
        {
            get
            {
                return Workspace.ChordService;
            }
        }

        public PianoCompanion.Engine.Services.ScaleService ScaleService
        {
            get
            {
                return Workspace.ScaleService;
            }
        }

        /// <summary>
        /// Called after the controller's view is loaded into memory.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);

            // The flag is read before it is cleared, so the first call passes true and every later
            // call passes false.
            ViewWillAppearEx(animated, IsFirstLoad);
            IsFirstLoad = false;
        }
        public void ViewWillAppearEx(bool animated, bool isFirstLoad)
        {
        }

        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);

            ViewDidAppearEx(animated, IsFirstDidLoad);
            IsFirstDidLoad = false;
        }

        public virtual void ViewDidAppearEx(bool animated, bool isFirstLoad)
        {
        }

        public override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);

            // Passes the will-appear flag, which is already false after the first ViewWillAppear.
            ViewWillDisappearEx(animated, IsFirstLoad);
        }
        public void ViewWillDisappearEx(bool animated, bool isFirstLoad)
        {
        }

        public sealed override void ViewDidDisappear(bool animated)
        {
            base.ViewDidDisappear(animated);

            // Passes the did-appear flag, which is false once ViewDidAppear has run.
            ViewDidDisappearEx(animated, IsFirstDidLoad);
        }
        public void ViewDidDisappearEx(bool animated, bool isFirstLoad)
        {
        }


        protected void OnControllerDismissed()
        {
            _controllerDismissed?.Invoke();
        }

        public void CleanController()
        {
            // While a dialog is marked as presented, both UnbindEvents and the bar-button clearing
            // are skipped.
            if (_dialogWasPresented) {
                return;
            }

            // Events are unbound before the bar buttons are cleared.
            UnbindEvents();

            if (_barButtonManager != null)
            {
                _barButtonManager.Clear();
            }
        }

        #region ToastView
        public void ShowToast(string message, int duration, Context context = null)
        {
        }
        #endregion
    }
    #endregion
}
