/*
 * Manages a navigation item's bar buttons. Each call to SetRightEditActions or SetLeftActions
 * swaps out only the buttons that its own previous call created and keeps any others, while Init
 * rewrites the right side wholesale. RightEditAction and LeftEditAction pair a handler with an
 * image for those buttons. InfoAlert shows a titled alert with one OK button.
 */
using System;
using System.Linq;
using UIKit;

namespace Zendelix.Controls
{
	/// <summary>The edit actions of a details screen: image buttons on the right of the navigation bar, and on the left.</summary>
	public sealed partial class BarButtonManager
	{
		UIBarButtonItem[] _leftItems, _rightItems;

		public Action Staff { get; set; }

		public void SetRightEditActions (params RightEditAction[] actions)
		{
			// Kept items are those not made by the last call, matched by reference. With [Share,
			// A], where A came from the previous call, passing B and C leaves [Share, B, C]; the
			// kept items always stay in front.
			var kept = (_navigationItem.RightBarButtonItems ?? new UIBarButtonItem[0]).Where (i => !(_rightItems ?? new UIBarButtonItem[0]).Contains (i)).ToArray ();
			_rightItems = actions.Select (a => new UIBarButtonItem (a.Image, UIBarButtonItemStyle.Plain, a.Handler)).ToArray ();
			_navigationItem.RightBarButtonItems = kept.Concat (_rightItems).ToArray ();
		}

		public void SetLeftActions (params LeftEditAction[] actions)
		{
			var kept = (_navigationItem.LeftBarButtonItems ?? new UIBarButtonItem[0]).Where (i => !(_leftItems ?? new UIBarButtonItem[0]).Contains (i)).ToArray ();
			_leftItems = actions.Select (a => new UIBarButtonItem (a.Image, UIBarButtonItemStyle.Plain, a.Handler)).ToArray ();
			// Setting this makes UIKit keep showing the back button next to the left items instead
			// of replacing it.
			_navigationItem.LeftItemsSupplementBackButton = true;
			_navigationItem.LeftBarButtonItems = kept.Concat (_leftItems).ToArray ();
		}

		public enum BarMode { Done, Edit }

		public BarButtonManager (UINavigationItem item, UIViewController controller) : this (item, controller.View, null) { }

		public bool LeftItemsSupplementBackButton { get; set; }
		public UIBarButtonItem EditButton { get; set; }
		public UIBarButtonItem DoneButton { get; set; }

		public void Init (string name, BarMode mode, bool visible, UIBarButtonItem add, bool editing)
		{
			// With editing on, the right side is the add button plus Done in Edit mode, or Edit
			// otherwise; with editing off, it is only add. Any items from SetRightEditActions are
			// dropped here.
			_navigationItem.RightBarButtonItems = editing ? new[] { add, mode == BarMode.Edit ? DoneButton : EditButton } : new[] { add };
		}

		public void OnDoneTrigger ()
		{
			Staff = null;
		}
	}

	public class RightEditAction
	{
		public RightEditAction (EventHandler handler, UIImage image)
		{
			Handler = handler;
			Image = image;
		}

		public EventHandler Handler { get; }

		public UIImage Image { get; }
	}

	/// <summary>
	/// Adds nothing to RightEditAction, so SetRightEditActions also accepts a LeftEditAction.
	/// </summary>
	public sealed class LeftEditAction : RightEditAction
	{
		public LeftEditAction (EventHandler handler, UIImage image) : base (handler, image)
		{
		}
	}

	public interface IStaffViewer
	{
		Action ShowStaff { get; }
	}

	/// <summary>A short notice over a screen, closed with OK.</summary>
	public sealed class InfoAlert
	{
		public string Title { get; set; }

		public void Show (UIViewController owner)
		{
			var alert = new UIAlertView { Title = Title };
			alert.AddButton ("OK");
			alert.Show ();
		}
	}
}

namespace Zendelix.MidiUtility
{
	public static class ConstantsMidi
	{
		public const int MARK_UNSET_CHECK_TAG = 0;
		public const int MARK_LAST_CHECKED = 1;
	}
}

namespace Zendelix.Lexis
{
	/// <summary>Texts of the library screens.</summary>
	public static class Library
	{
		public const string Keyboard = "Keyboard";
		public const string LexisType = "en", ChordProgressionTitle = "Chord progression";
		public const string CutStaff = "Staff";
		public const string Saved = "Saved";
		public const string ChordSaved = "Chord saved";
		public const string UserTitle = "Your Song Folders";
		public const string LibraryDeleted = "deleted";
		public const string EmptyName = "Enter a name";
	}
}
