using System;
using CoreGraphics;
using UIKit;

namespace Zendelix.Controls
{
	public sealed class LoadingOverlay : UIView
	{
		private UIActivityIndicatorView activitySpinner;
		private UILabel loadingLabel;
		private UIView container;
		
		private static CGColor DefaultBorder, HighlightedBorder;
		
		//true if loading overlay to be displayed with loading text message
		private bool withLabel;

		private LoadingOverlayType _type;
		public LoadingOverlayType Type
		{
			set
			{
				_type = value;
				container.Layer.BorderWidth = 2;
				container.Layer.BorderColor = value == LoadingOverlayType.Default 
						? DefaultBorder 
						: HighlightedBorder;
			}
		}
		
		private string _text;
		public string Text 
		{
			set
			{
				loadingLabel.Text = _text = value;
				CreateLoadingLabel ();
				SetNeedsLayout();
			}
		}

		public string MessageText
		{
			set
			{
				Text = value;
			}
		}

		static LoadingOverlay ()
		{
			DefaultBorder = UIColor.FromRGB (0x2f,0x31,0x3b).CGColor;
			HighlightedBorder = UIColor.FromRGB (0x8d,0xb9,0x23).CGColor;
		}

		public LoadingOverlay (CGRect frame, LoadingOverlayType type=LoadingOverlayType.Default) : base (frame)
		{
			container = new UIView (new CGRect (0, 0, 200, 200));
			container.BackgroundColor = UIColor.Clear; // Make the container transparent
			
			AddSubview (container);
			
			container.Center = new CGPoint (Bounds.Width / 2, Bounds.Height / 2);
			
			activitySpinner = new UIActivityIndicatorView (UIActivityIndicatorViewStyle.White);
			activitySpinner.Frame = new CGRect (0, 0, 80, 80);
			activitySpinner.AutoresizingMask = UIViewAutoresizing.FlexibleBottomMargin | UIViewAutoresizing.FlexibleLeftMargin | UIViewAutoresizing.FlexibleRightMargin | UIViewAutoresizing.FlexibleTopMargin;
			activitySpinner.Center = new CGPoint (container.Bounds.Size.Width / 2, container.Bounds.Size.Height / 2);
			activitySpinner.HidesWhenStopped = true;
			activitySpinner.BackgroundColor = UIColor.FromRGB (47, 49, 59);
			activitySpinner.Layer.CornerRadius = 5;
			activitySpinner.StartAnimating();
			
			//add label and container
			loadingLabel = new UILabel (activitySpinner.Frame);
			loadingLabel.Center = new CGPoint (container.Bounds.Size.Width / 2, container.Bounds.Size.Height / 2);
			loadingLabel.Font = UIFont.SystemFontOfSize (20);
			loadingLabel.TextColor = UIColor.White;
			loadingLabel.TextAlignment = UITextAlignment.Center;
			
			Type = type;
#if DEBUG
			System.Diagnostics.Debug.Assert(DefaultBorder != null, "DefaultBorder must be initialized");
			System.Diagnostics.Debug.Assert(HighlightedBorder != null, "HighlightedBorder must be initialized");
#endif		
			container.Layer.CornerRadius = 5;
			container.Layer.BorderWidth = 2;
			container.BackgroundColor = UIColor.FromRGBA (28, 30, 40, 220);
			container.AddSubview (activitySpinner);
			
			container.Layer.Frame.Inset (1, 1);
			BackgroundColor = UIColor.FromRGBA(0, 0, 0, 0.3f);
		}
		
		public void Hide()
		{
			if (Superview != null) 
			{
				//remove from the stack
				UIView.Animate(0.25f, 0, UIViewAnimationOptions.CurveLinear, 
				               ()=>{ Alpha = 0;}, 
				               ()=>{ RemoveFromSuperview(); }
			   	);
			}
		}
		
		private void CreateLoadingLabel()
		{
			withLabel = true;
			loadingLabel.Frame = new CGRect (0, 140, 200, 60);
			loadingLabel.Lines = 2;
			loadingLabel.Text = _text;
			container.AddSubview (loadingLabel);
		}
		private void RemoveLoadingLabel()
		{
			loadingLabel.RemoveFromSuperview();
			loadingLabel.Text = "";
		}
	}
}
