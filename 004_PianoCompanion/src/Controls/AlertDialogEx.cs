using System;
using System.Collections.Generic;
using UIKit;

namespace PianoCompanion.Controls
{
	public sealed class AlertDialogAction
	{
		public UIAlertAction Action { get; set; }
	}

	/// <summary>An action sheet of alert actions: a tap on one runs its handler.</summary>
	public sealed class AlertDialogEx : UIActionSheet
	{
		readonly List<UIAlertAction> _actions = new List<UIAlertAction>();

		public AlertDialogEx(string title) : base(title)
		{
			Clicked += (s, e) => _actions[(int)e.ButtonIndex].Handler?.Invoke(_actions[(int)e.ButtonIndex]);
		}

		public void AddAction(AlertDialogAction action)
		{
			_actions.Add(action.Action);
			if (action.Action.Style == UIAlertActionStyle.Cancel)
				CancelButtonIndex = ButtonCount;
			AddButton(action.Action.Title);
		}

		public void Show()
		{
			ShowInView(null);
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
