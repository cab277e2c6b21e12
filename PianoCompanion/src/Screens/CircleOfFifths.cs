/*
 * Shows a circle of fifths on the left of a scales split view, and tapping a key shows its major
 * or natural minor scale in the ScaleInfo on the right. ViewDidLoad builds the bar buttons and
 * fetches the ScaleService from the container. It then creates the ScalesSplitView with its
 * ScaleInfo and hosts the circle view inside a scroll view on the left. Layout is recomputed on
 * appear, on every subview layout and on rotation. An options sheet switches the circle between
 * single and double sharp/flat notation.
 */
using System;
using System.Linq;
using CoreGraphics;
using PianoCompanion;
using PianoCompanion.Controls;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;
using Zendelix.Engine;
using Zendelix.Services;
using Zendelix.Controls;
using Foundation;
using UIKit;

namespace PianoCompanion.Screens
{
	public sealed partial class CircleOfFifths : BaseUIViewController
    {
		CircleOfFifhtsView circleView;
		Engine.Services.ScaleService _scaleService;
		UISwitch preferDoubleSharpAndFlat;
		ScalesSplitView _container;

		public override BaseSplitViewController SplitContainer
		{
			get { return _container; }
		}
        
		#region Navigation Bar
		/// <summary>
		/// The same PreferAccidentalHandler serves both the switch's ValueChanged and the sheet's
		/// Clicked; the action button opens the sheet from the right bar item.
		/// </summary>
		private void CreateNavBarRightButtons()
		{
			preferDoubleSharpAndFlat = new UISwitch();
			preferDoubleSharpAndFlat.ValueChanged += PreferAccidentalHandler;
			var optionsSheet = new UIActionSheet(
				                    "Options",
				                    null,
				                    LocalizationService.GetMessage("Cancel"),
				                    null,
				                    LocalizationService.GetMessage("Circle_I_Prefer"),
				                    LocalizationService.GetMessage("Circle_II_Prefer")
				                   );

			optionsSheet.Clicked += PreferAccidentalHandler;
			UIBarButtonItem helpButton = new UIBarButtonItem("Help".LocalizedString(), UIBarButtonItemStyle.Plain, delegate(object sender, EventArgs e)
			{
				Alert("Help".LocalizedString(), "Tap a key on the outer ring for its major scale, on the inner ring for its minor scale.");
			});
			UIBarButtonItem actionButton = new UIBarButtonItem(UIBarButtonSystemItem.Action, delegate(object sender, EventArgs e)
			{
				optionsSheet.ShowFrom(NavigationItem.RightBarButtonItem, true);
			});
			NavigationItem.RightBarButtonItems = new UIBarButtonItem[]
				{
					helpButton,
					actionButton
				};
		}
        
		/// <summary>
		/// Index 0 turns double notation off and index 1 turns it on, each by replacing the switch
		/// with a new one. Any other index keeps the current switch's value, including -1 when the
		/// event is not a UIButtonEventArgs, as with the switch's own ValueChanged. That value is
		/// then copied to the circle view.
		/// </summary>
		private void PreferAccidentalHandler(object sender, EventArgs e)
		{
			var args = e as UIButtonEventArgs;
			var buttonIndex = args != null ? args.ButtonIndex : -1;
			if (buttonIndex == 0)
			{
				preferDoubleSharpAndFlat = new UISwitch {
					On = false
				};
			}
			else
			{
				if (buttonIndex == 1)
				{
					preferDoubleSharpAndFlat = new UISwitch {
						On = true
					};
				}
			}
			circleView.doubleNotation = preferDoubleSharpAndFlat.On;
		}
		#endregion

		#region Life Cycle
		public override void ViewDidLoad()
		{
			base.ViewDidLoad();
			CreateNavBarRightButtons();

			NavigationItem.Title = "Circle of Fifths & Fourths";
			_scaleService = Container.Instance.Get<Engine.Services.ScaleService>();
			_container = new ScalesSplitView(UserInterfaceIdiomIsPhone) { DetailsViewController = new ScaleInfo() };
			_container.LeftViewController = new UIViewController { View = new UIScrollView() };
			AddChildViewController(_container);
			View.AddSubview(_container.View);
			circleView = new CircleOfFifhtsView();
			circleView.Selected += CircleViewSelected;
			_container.LeftViewController.View.AddSubview(circleView);
			this.View.SetCommonBackgroundColor();
        }

        /// <summary>
        /// A tap without a root is ignored. Otherwise the outer ring (IsMajor) picks the major
        /// scale and the inner ring the natural minor, built at the tapped root and handed to the
        /// details side.
        /// </summary>
        void CircleViewSelected (object sender, CircleOfFifhtsView.SelectedEventArgs e)
        {
			if (e.Root != null)
				ShowScale((e.IsMajor ? _scaleService.Major : _scaleService.NaturalMinor).At(e.Root));
		}

		private void ShowScale(Scale scale)
		{
			_container.AutoSelectedScale = scale;
		}

		public override void ViewWillAppear(bool isAnimated)
		{
			base.ViewWillAppear(isAnimated);
			this.UpdateLayout();
		}

		#endregion

		public override void ViewWillLayoutSubviews()
		{
			base.ViewWillLayoutSubviews();
			UpdateLayout();
		}

        public override void DidRotate(UIInterfaceOrientation fromInterfaceOrientation)
		{
            UpdateLayout();
		}

		/// <summary>
		/// The circle is square at its content size and the scroll view's content matches it, so
		/// the circle can scroll when it is larger than the left pane.
		/// </summary>
		private void UpdateLayout()
		{
			_container.View.Frame = View.Bounds;
			circleView.Frame = new CGRect(0, 0, circleView.ContentSizeSquare(), circleView.ContentSizeSquare());
			((UIScrollView)_container.LeftViewController.View).ContentSize = circleView.Frame.Size;
		}

        #region Memory Management
		protected override void Dispose(bool disposing)
		{
			circleView.Dispose();
			base.Dispose(disposing);
		}
        #endregion

	}
}
