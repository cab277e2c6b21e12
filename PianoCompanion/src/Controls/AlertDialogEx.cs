using System;
using UIKit;

namespace PianoCompanion.Controls
{
	public sealed class AlertDialogAction
	{
		public UIAlertAction Action { get; set; }
	}

	/// <summary>An alert of alert actions, shown over the top screen: a tap on one runs its handler.</summary>
	public sealed class AlertDialogEx
	{
		readonly UIAlertController _alert;

		public AlertDialogEx(string title)
		{
			_alert = UIAlertController.Create(title, null, UIAlertControllerStyle.Alert);
		}

		public void AddAction(AlertDialogAction action)
		{
			_alert.AddAction(action.Action);
		}

		public void Show()
		{
			var top = UIApplication.SharedApplication.KeyWindow.RootViewController;
			while (top.PresentedViewController != null)
				top = top.PresentedViewController;
			top.PresentViewController(_alert, true, null);
		}
	}

	/// <summary>A navigation bar button that taps the button it shows (by its title).</summary>
	public sealed class NavBarButton : UIBarButtonItem
	{
		public NavBarButton(UIButton button) : base(button.CurrentTitle, UIBarButtonItemStyle.Plain, (s, e) => button.SendActionForControlEvents(UIControlEvent.TouchUpInside))
		{
		}
	}
}
