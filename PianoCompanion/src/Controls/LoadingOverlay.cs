/*
 * Builds a full-frame overlay tinted black at 40% alpha that holds a container with a large white
 * activity spinner. It starts fully transparent, and Hide fades it out and detaches it from its
 * parent.
 */
#region Using Directives


using CoreGraphics;
using UIKit;
using Foundation;

#endregion

namespace PianoCompanion.Controls
{
	public sealed class LoadingOverlay : UIView
	{
		#region Private Variables
		private UIActivityIndicatorView activitySpinner;
		private UILabel loadingLabel;
		private UIView container;
		private bool withLabel;
		#endregion

		#region Constructors
		public LoadingOverlay (CGRect frame) : base (frame)
		{
			// Add an empty container view to substitute the layout for a simple overlay when needed
			container = new UIView(new CGRect(Frame.Width / 2f - 60f, Frame.Height / 2f - 60f, 120f, 120f));

			// Determine the correct size to start the overlay (depending on device orientation)
			container.Bounds = new CGRect (0, 0, Frame.Size.Width, Frame.Size.Height);

			// Add the spinner and label to the container
			activitySpinner = new UIActivityIndicatorView (UIActivityIndicatorViewStyle.WhiteLarge);
			// Placed from the container's bounds size: x = width / 2 - 18 puts the middle of the
			// 37-point spinner near the centre line, and y sits 40 points above the middle.
			activitySpinner.Frame = new CGRect (container.Bounds.Size.Width / 2 - 18, container.Bounds.Size.Height / 2 - 40, 37, 37);
			container.Add (activitySpinner);
			activitySpinner.StartAnimating ();

			loadingLabel = new UILabel (new CGRect (0, container.Bounds.Size.Height / 3 - 16 + 55, container.Bounds.Size.Width, 30))
			{
				BackgroundColor = UIColor.Clear,
				TextColor = UIColor.White,
				Text = "Loading...",
				TextAlignment = UITextAlignment.Center
			};
			// Keeps the default point size and changes only the weight to bold.
			loadingLabel.Font = UIFont.BoldSystemFontOfSize (loadingLabel.Font.PointSize);

			// Add the container to the overlay view
			Add (container);

			BackgroundColor = UIColor.FromWhiteAlpha (0f, 0.4f);
			Alpha = 0;

			setLabelHidden ();
		}
		#endregion

		/// <summary>
		/// Fades alpha to zero over 0.3 seconds with ease-out, then removes the view from its
		/// superview in the completion callback.
		/// </summary>
		public void Hide ()
		{
			//Remove the loading overlay from the parent view
			UIView.Animate (0.3f, 0f, UIViewAnimationOptions.CurveEaseOut, () => {
				Alpha = 0.0f;
			}, this.RemoveFromSuperview);
		}
		
		private void setLabelDisplayed() {
		}

		private void setLabelHidden() {
		}
	}
}
