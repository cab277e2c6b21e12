/*
 * A popup controller that lays out two rows of key buttons, major names on top and minor names
 * below, plus a sharp/flat segmented toggle. A button press stores its semitone in Selected,
 * passes it to SemitoneChanged and rebuilds all the buttons. The button background images load
 * once and are shared by every popup through static fields. The controller also serves as a
 * popover presentation delegate.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

using Zendelix.Services;

namespace PianoCompanion.Controls
{
	/// <summary>
	/// A popup with 2 circle rows (major/minor keys) using the Zendelix notation.
	/// </summary>
	public sealed class RootSelectorPopup : BaseUIViewController, IUIPopoverPresentationControllerDelegate
	{
		/// <summary>
		/// A UIButton with tag support.
		/// </summary>
		public sealed class UIButtonEx : UIButton
		{
			/// <summary>
			/// Holds whatever TagObj receives. RecreateNotes passes the name of the major or minor key
			/// for the button's semitone.
			/// </summary>
			private object _tag = null;

			/// <summary>
			/// Initializes a new instance of the <see cref="PianoCompanion.Controls.RootSelectorPopup.UIButtonEx"/> class.
			/// </summary>
			public UIButtonEx () { }

			/// <summary>
			/// Sets the tag object.
			/// </summary>
			/// <value>The tag object.</value>
			public object TagObj { set { _tag = value; } }
		}

		#region Properties
		private List<UIButtonEx> _noteButtons = new List<UIButtonEx>();
		private UISegmentedControl _sharpFlatToggle;
		private bool _showFlats;
		private bool _isUserSelected;
		
		/// <summary>
		/// Shared across all instances and loaded on first use by the properties below.
		/// </summary>
		private static UIImage _buttonBackground = null, _buttonHighlightedBackground = null;
		
		/// <summary>
		/// Sets the selected key.
		/// </summary>
		public Semitone Selected { set; private get; }

		/// <summary>
		/// Sets a value indicating whether this instance allows a nullable semitone.
		/// </summary>
		/// <value><c>true</c> if this instance is nullable; otherwise, <c>false</c>.</value>
		public bool IsNullable { private get; set; }
		
		/// <summary>
		/// Sets the action to execute when a button is pressed.
		/// </summary>
		public Action<Semitone> SemitoneChanged { private get; set; }
		#endregion
		
		/// <summary>
		/// Sets the view stuff.
		/// </summary>
		public override void ViewDidLoad()
		{
			base.ViewDidLoad ();
			
			// Any value assigned before the view loads is replaced with None here.
			Selected = Semitone.None;
			
			RecreateNotes ();
		}

		/// <summary>
		/// Removes all the buttons.
		/// </summary>
		private void ClearButtons()
		{
			foreach (var btn in _noteButtons)
				btn.RemoveFromSuperview ();
			
			_noteButtons.Clear ();
			_noteButtons = new List<UIButtonEx> ();
		}
		
		/// <summary>
		/// Recreates the notes.
		/// </summary>
		private void RecreateNotes()
		{
			ClearButtons ();
			
			// With autosizing off, the buttons' autoresizing masks have no effect when the view
			// resizes.
			View.AutosizesSubviews = false;
			
			// Both tables are indexed by (int)tone, so every Semitone except None must convert to
			// 0–11 or the lookup throws. Index 0 gives C in the major row and A in the minor row.
			string[] majorKeyNames = new[] { "C", "G", "D", "A", "E", "B", "F♯", "D♭", "A♭", "E♭", "B♭", "F" },
			minorKeyNames = new[] { "A", "E", "B", "F♯", "C♯", "G♯", "D♯", "B♭", "F", "C", "G", "D" };
			
			for (int i = 0; i < 2; ++i) {
				string[] values = (i == 0) ? majorKeyNames : minorKeyNames;
				
				// NotesWithSharps holds the twelve semitones in order, so each row's buttons are
				// created in semitone order.
				foreach (Semitone tone in Semitone.NotesWithSharps) {
					if (tone == Semitone.None)
						continue;
					
					UIButtonEx btn = null;
					
					// Both rows set Tag to the same semitone number, so the major and minor
					// buttons at one index report the same Selected value. The key's name goes
					// only to TagObj.
					btn = new UIButtonEx {
						TagObj = values [(int)tone],
						AutoresizingMask = UIViewAutoresizing.FlexibleRightMargin | UIViewAutoresizing.FlexibleBottomMargin,
						Tag = (int)tone,
					};
					btn.SetTitle (values [(int)tone], UIControlState.Normal);
					btn.TitleLabel.Font = UIFont.PreferredBody;
					btn.SetTitleColor (Engine.MainServices.mainServices.Theme.THEME_PRIMARY_COLOR, UIControlState.Normal);
					btn.SetBackgroundImage (ButtonBackground, UIControlState.Normal);
					btn.SetBackgroundImage (ButtonHighlightedBackground, UIControlState.Highlighted);
					btn.TouchUpInside += Btn_TouchUpInside;
                    
					// Each button is 50 × 40, placed 50 points right of the one before from x 5;
					// the rows differ in y, 5 for major and 45 for minor.
					btn.Frame = new CGRect ((int)tone * 50f + 5f, (i!=0) ? 45f : 5f, 50f, 40f);
					View.Add (btn);

					_noteButtons.Add (btn);
				}
			}

			// sharp flat selection here

			_sharpFlatToggle = new UISegmentedControl ("♯",
				"♭"
			);

			_sharpFlatToggle.Frame = new CGRect (0, 100, View.Bounds.Width, 44f);
			// Half the 44-point height, which is 22, gives the toggle fully rounded ends.
			_sharpFlatToggle.Layer.CornerRadius = _sharpFlatToggle.Frame.Height / 2f;

			var fSys = UIFont.SystemFontOfSize (UIFont.PreferredBody.PointSize, UIFontWeight.Heavy);

			_sharpFlatToggle.SetTitleTextAttributes (new UITextAttributes () { Font = fSys }, UIControlState.Normal);
			_sharpFlatToggle.SetTitleTextAttributes (new UITextAttributes () { Font = fSys }, UIControlState.Highlighted);

			_sharpFlatToggle.ValueChanged += SharpFlatToggle_ValueChanged;

			View.AddSubview (_sharpFlatToggle);
		}

		/// <summary>
		/// Handles the click event over a button.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">EventArgs.</param>
		private void Btn_TouchUpInside(object sender, EventArgs e) {
			var button = (UIButtonEx)sender;
			// The Tag set in RecreateNotes is turned back into the semitone.
			Selected = (Semitone)Convert.ToInt32 (button.Tag);
			if (SemitoneChanged != null)
				SemitoneChanged (Selected);

			// Every press rebuilds both rows from scratch.
			ClearButtons ();
			RecreateNotes ();
		}
		
		static UIImage ButtonBackground {
			get {
				// The ?? assignment loads the image on first access only. If loading returns null,
				// the next access tries again.
				return _buttonBackground ?? (_buttonBackground = UIImage.FromFile ("Images/white.png"));
			}
		}
		
		static UIImage ButtonHighlightedBackground {
			get {
				return _buttonHighlightedBackground ?? (_buttonHighlightedBackground = UIImage.FromFile ("Images/metal.png"));
			}
		}

		/// <summary>
		/// Handles the sharp/flat toggling.
		/// </summary>
		public void SharpFlatToggle_ValueChanged (object sender, EventArgs e) {}

		/// <summary>
		/// Rearrange our subviews.
		/// </summary>
		public override void ViewDidLayoutSubviews()
		{
			base.ViewDidLayoutSubviews ();
		}

		/// <summary>
		/// Dismissed the popup.
		/// </summary>
		/// <param name="popoverPresentationController">Popover controller.</param>
		[Export("popoverPresentationControllerDidDismissPopover:")]
		public void DidDismissPopover(UIPopoverPresentationController popoverPresentationController)
		{}

		protected sealed override void Dispose (bool disposing)
		{
			// The toggle is held in a local so the field can be cleared, and it is disposed only
			// after the base disposal.
			var toggle = _sharpFlatToggle;

			_sharpFlatToggle = null;
			_noteButtons = null;

			base.Dispose (disposing);

			if (toggle != null)
				toggle.Dispose ();
		}
	}
}
