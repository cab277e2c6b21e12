// Stands in for iOS-only libraries with no package here: MvvmCross (Cirrious.*: bindings are a
// no-op, there are none) and MTSplitViewLib (a controller showing a left and a right controller
// side by side).
using System;
using CoreGraphics;
using Foundation;
using UIKit;

namespace Cirrious.MvvmCross.Binding.BindingContext
{
	public static class MvxBind
	{
		public static void MvxApplyBindings (this object target) { }
	}
}

namespace MTSplitViewLib
{
	public interface ISplitViewControllerDelegate
	{
	}

	public class MTSplitViewController : UIViewController
	{
		public ISplitViewControllerDelegate Delegate { get; set; }
		public Action<MTSplitViewController, float> DidMoveSplitToPositionHandler { get; set; }
		UIViewController _left, _right;
		const int SplitWidth = 320;
		public UIViewController LeftViewController { get => _left; set => Replace (ref _left, value); }
		public UIViewController RightViewController { get => _right; set => Replace (ref _right, value); }
		public nfloat PreferredPrimaryColumnWidthFraction { get; set; }

		void Replace (ref UIViewController slot, UIViewController value)
		{
			if (slot != null) {
				slot.View.RemoveFromSuperview ();
				slot.RemoveFromParentViewController ();
			}
			slot = value;
			if (value != null) {
				AddChildViewController (value);
				if (IsViewLoaded)
					LayoutChildren ();
				value.DidMoveToParentViewController (this);
			}
		}

		public override void LoadView ()
		{
			View = new UIView (UIScreen.MainScreen.Bounds);
			LayoutChildren ();
		}

		void LayoutChildren ()
		{
			var bounds = View.Bounds;
			if (_left != null) {
				_left.View.Frame = new CGRect (0, 0, SplitWidth, bounds.Height);
				View.AddSubview (_left.View);
			}
			if (_right != null) {
				_right.View.Frame = new CGRect (SplitWidth + 1, 0, bounds.Width - SplitWidth - 1, bounds.Height);
				View.AddSubview (_right.View);
			}
		}
	}
}
