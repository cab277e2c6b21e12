using System;
using System.Linq;
using CoreGraphics;
using PianoCompanion;
using PianoCompanion.Controls;
using PianoCompanion.Engine;
using PianoCompanion.Engine.Services;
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
		ScaleService _scaleService;
        
		#region Navigation Bar
		private void CreateNavBarRightButtons()
		{
			ConfigNavBarButtons();
			preferDoubleSharpAndFlat = new UISwitch();
			(preferDoubleSharpAndFlat).ValueChanged += PreferAccidentalHandler;
			var opt = new UIActionSheet(
				                    "Options",
				                    null,
				                    LocalizationService.GetMessage("Cancel"),
				                    null,
				                    LocalizationService.GetMessage("Circle_I_Prefer"),
				                    LocalizationService.GetMessage("Circle_II_Prefer")
				                   );

			opt.Clicked += PreferAccidentalHandler;
			UIBarButtonItem uIBarButtonItem = null;
			uIBarButtonItem = new UIBarButtonItem("Help".LocalizedString(), UIBarButtonItemStyle.Plain, delegate(object sender, EventArgs e)
			{
				PInvoke.ShowHelp(Sections.circleHelp);
			});
			UIBarButtonItem uIBarButtonItem1 = uIBarButtonItem;
			uIBarButtonItem = new UIBarButtonItem(UIBarButtonSystemItem.Action, delegate(object sender, EventArgs e)
			{
				opt.ShowFrom(NavigationItem.RightBarButtonItem, true);
			});
			UIBarButtonItem uIBarButtonItem2 = uIBarButtonItem;
			NavigationItem.RightBarButtonItems = new UIBarButtonItem[]
				{
					uIBarButtonItem1,
					uIBarButtonItem2
				};
		}
        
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

			_scaleService = new ScaleService();
			circleView = new CircleOfFifhtsView();
			circleView.Selected += CircleViewSelected;
			circleView.ScaleName = _scaleService.GetSchema(preferDoubleSharpAndFlat.On, SchemaAlias.Major.ToString());
			View.AddSubview(circleView);
			(new PianoCompanion.Operation(() => 
                PInvoke.ShowMessageForCircleOfFifths(Sections.circleHelp, NSBundle.MainBundle.BundlePath)
            )).Execute();
            
			this.View.SetCommonBackgroundColor();
		    this.View.MakeGeneralBackgroudGradient();
		    this.circleView.InvalidateRegions();
        }

        void CircleViewSelected (object sender, CircleOfFifhtsView.SelectedEventArgs e)
        {
            var semiTones =
                DataSource.SchemaLibrary.Where(x => x.Alias == e.Alias && x.Order == 0)
                    .Select(x => x.SemitoneChange)
                    .ToList();
            foreach (var semiTone in semiTones)
			{
				ShowScale(ScaleService.ChromaticSchema.GetScale(Zendelix.Services.Semitone.C.NoteWithSemitones(semiTone), e.IsMinor));
			}
		}

		private void ShowScale(Scale c)
		{
		    c.IsOnCircle = true;
			SplitContainer.Deployer.ShowScale(c);
		}

		public override void ViewWillAppear(bool isAnimated)
		{
			(new PianoCompanion.Operation(() => {
				this.UpdateLayout();
				this.BeginInvokeOnMainThread(delegate {
                    PInvoke.Scrollcontrol_setContentSize((float)circleView.ContentSizeSquare(), (float)circleView.ContentSizeSquare());
				});
			})
			).Execute();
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

		private void UpdateLayout()
		{
			nfloat topPadding = GetTopContentPadding();
			circleView.Frame = new CGRect(0f, topPadding + this.CurrentNavBarAdjustment, this.View.Bounds.Width, this.View.Bounds.Height - topPadding - this.CurrentNavBarAdjustment);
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
