/*
 * Serves as the base for MonoTouch.Dialog screens. Each lifecycle override calls its base method
 * first and then a matching Ex method, passing CustomSearch as hideSearchBar. AttachDialog records
 * a section and pushes the dialog onto the navigation controller kept in Workspace.Instance, and
 * Home pops it back off. ShowToast keeps at most one toast in the view it searches, and
 * ShowWarning turns a length into a toast time. Disposal runs UnbindEvents before the base
 * disposal, and leaving a parent clears the bar buttons.
 */
using System;
using UIKit;
using MonoTouch.Dialog;
using Foundation;
using PianoCompanion.Engine.Services;
using Zendelix;
using System.Timers;
using Timer = System.Timers.Timer;
using PianoCompanion.Helper;
using ObjCRuntime;
using PianoCompanion.Controls;
using PianoCompanion.Engine.Sequencer;
using Zendelix.Controls;
using System.Runtime.CompilerServices;
#pragma warning disable 1591

namespace PianoCompanion
{
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Preserve(AllMembers = true) keeps the Xamarin linker from stripping members of this class,
	/// including ones reached only from native code or by reflection.
	/// </summary>
	[Preserve(AllMembers = true)]
    public class BaseDialogViewController : DialogViewController
	{
		/// <summary>
		/// A table source whose Dispose only forwards to the base.
		/// </summary>
		protected sealed class SourceEx : Source
		{
            public SourceEx(DialogViewController container) : base(container)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected sealed override void Dispose(bool disposing)
			{
				base.Dispose (disposing);
			}
		}

		[Preserve(AllMembers = true)]
		sealed class SizingSourceEx : SizingSource
		{
            public SizingSourceEx(DialogViewController container) : base(container)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void AccessoryButtonTapped(UITableView tableView, NSIndexPath indexPath)
			{
                // Any exception from the base accessory handling is caught and dropped, so it does
                // not escape this UIKit callback.
                try
				{
                    base.AccessoryButtonTapped(tableView, indexPath);
				}
				catch { }
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected sealed override void Dispose(bool disposing)
			{
				base.Dispose (disposing);
			}
		}

		[Preserve(AllMembers = true)]
		sealed class SearchDelegate : UISearchBarDelegate
		{
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SearchDelegate(BaseDialogViewController dialog)
			{
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void OnEditingStarted(UISearchBar searchBar)
			{
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void OnEditingStopped(UISearchBar searchBar)
			{
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void TextChanged(UISearchBar searchBar, string searchText)
			{
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void CancelButtonClicked(UISearchBar searchBar)
			{
			}

            [MethodImpl(MethodImplOptions.NoInlining)]
            public sealed override void SearchButtonClicked(UISearchBar searchBar)
			{
			}
		}

        /// <summary>
        /// Starts with a null root, so the table has nothing to show until Root is set.
        /// </summary>
        public BaseDialogViewController() : base(null)
        {
        }

        public BaseDialogViewController(RootElement root) : base(root)
        {
        }

        public BaseDialogViewController(UITableViewStyle style, RootElement root, bool pushing) : base(style, root, pushing)
        {
        }

        protected UINavigationItem navItem
        {
            get { return NavigationItem; }
        }

        public bool EnableSearch { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public string RightButtonTitle { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>The scale being practised, shared by the practice screens.</summary>
        protected static ScalePractice Song { get; } = new ScalePractice();

        /// <summary>Shows a short message to the user, as a toast over the screen (3 s, or 5 s when long).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowWarning(string text, Warning.StringLength length)
        {
            // Only Long gives 5000 ms. Any other length gives 3000 ms, which ShowToast turns into
            // seconds.
            ShowToast(text, length == Warning.StringLength.Long ? 5000 : 3000);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CancelOperation(bool animated)
        {
        }

        /// <summary>The rows a search looks through.</summary>
        protected System.Collections.Generic.List<object> SearchSource { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        public bool CancelButtonEnabled { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        /// <summary>The section shown under the dialog's own rows when it was attached.</summary>
        protected Section AttachedSection { get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

        /// <summary>Shows this dialog over the current screen, once the caller has filled it, with the section under its rows.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public System.Threading.Tasks.Task AttachDialog(Section section)
        {
            // The section is recorded first, before any button or push.
            AttachedSection = section;
            // The cancel button is added only if CancelButtonEnabled is already true at this call;
            // setting it later adds nothing.
            if (CancelButtonEnabled)
                NavigationItem.RightBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Cancel, (s, e) => Home(true));
            // The push is queued on the main thread, so the returned task is complete before the
            // push happens. It goes onto Workspace.Instance.InAppNavigationController, because
            // this dialog has no NavigationController of its own until it is pushed.
            BeginInvokeOnMainThread(() => (Zendelix.Services.Workspace.Instance.InAppNavigationController).PushViewController(this, true));
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>Closes this screen, back to the one under it.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Home(bool animated = true)
        {
            // Does nothing when this screen is not inside a navigation controller.
            if (NavigationController != null)
                NavigationController.PopViewController(animated);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected UIFont FromTargetFontSize(float size)
        {
            // Returns the system font at exactly the size given, with no scaling.
            return UIFont.SystemFontOfSize(size);
        }

        public bool IsEmbedded
        {
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        /// <summary>
        /// Ignore root_disposes, mostly for close-new-dialog case
        /// </summary>
        /// <value><c>true</c> if ignore root dispose; otherwise, <c>false</c>.</value>
        public bool IgnoreRootDispose
        {
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        /// <summary>
        /// This is an Action property, so assigning it replaces any earlier handler rather than
        /// adding one. OnControllerDismissed calls it.
        /// </summary>
        public Action ControllerDismissed
        {
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        public virtual BarButtonManager BarButtonManager
        {
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        /// <summary>
        /// Only the setter is overridden, and it forwards to the base; reads use the inherited
        /// getter. Because it is sealed, subclasses cannot change either accessor.
        /// </summary>
        public sealed override UIRectEdge EdgesForExtendedLayout
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set
            {
                base.EdgesForExtendedLayout = value;
            }
        }

        /// <summary>
        /// A virtual hook with an empty body; subclasses may override it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void PerformFilter(string filter)
        {
		}
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewWillAppear(bool animated)
        {
            base.ViewWillAppear(animated);
            // Base first, then the matching Ex method with CustomSearch as hideSearchBar. The
            // other three lifecycle overrides follow the same order.
            ViewWillAppearEx(animated, CustomSearch);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ViewWillAppearEx(bool animated, bool hideSearchBar)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidAppear(bool animated)
        {
            base.ViewDidAppear(animated);
            ViewDidAppearEx(animated, CustomSearch);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ViewDidAppearEx(bool animated, bool hideSearchBar)
        {

        }

        /// <summary>
        /// Sealed, like ViewDidDisappear, so subclasses cannot replace the disappearing steps.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void ViewWillDisappear(bool animated)
        {
            base.ViewWillDisappear(animated);
            ViewWillDisappearEx(animated, CustomSearch);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ViewWillDisappearEx(bool animated, bool hideSearchBar)
        {


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void ViewDidDisappear(bool animated)
        {
            base.ViewDidDisappear(animated);
            ViewDidDisappearEx(animated, CustomSearch);
        }
        /// <summary>
        /// The only one of the four Ex hooks that subclasses can override.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ViewDidDisappearEx(bool animated, bool hideSearchBar)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnControllerDismissed()
        {
            if (ControllerDismissed != null)
                ControllerDismissed();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CleanController()
        {
            // Drops the table view and then the root element, leaving the controller without rows.
            TableView = null;
            Root = null;
        }

        protected bool CustomSearch
        {
            get;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
set;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override void DidMoveToParentViewController(UIViewController parent)
        {
            base.DidMoveToParentViewController(parent);

            // The bar buttons are cleared only on removal, when parent is null. A move into a
            // parent, or a null manager, leaves them alone.
            if (BarButtonManager != null)
            {
                if (parent == null)
                    BarButtonManager.Clear();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void UnbindEvents()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
			// Runs before base.Dispose for both values of disposing, so overrides of UnbindEvents
			// see the object before the base releases it.
			UnbindEvents();

            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Runs after base.ViewDidLoad and is skipped when there is no table.
            if (TableView != null)
                Zendelix.UIColorExtensions.clearColor(TableView);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void TrackView()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowToast(string text, int duration, ToastGravity gravity = ToastGravity.Bottom, int yShift = 0)
        {
            // Looks for an earlier toast in the navigation controller's view when there is one,
            // and otherwise in this view. It is removed so the new toast replaces the old one
            // rather than stacking on it.
            var prevToast = NavigationController == null
				? View.FindSubview<Toast>()
				: NavigationController.View.FindSubview<Toast> ();

            if (prevToast != null)
                prevToast.RemoveFromSuperview();

            // The duration arrives in milliseconds and MakeText takes seconds, so 3000 becomes 3f
            // and 5000 becomes 5f. The fade is set to 500.
            var toastView = Toast.MakeText(this.View, text, duration/1000f);
            toastView.FadeDuration = 500;
            toastView.Show(NavigationController);
        }
    }
}
