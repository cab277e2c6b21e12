/*
 * A short message shown over a screen, which fades out by itself after its duration.
 */
using System;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;

namespace PianoCompanion
{
	public sealed class Toast : UIView
	{
		readonly UIView _parent;
		readonly float _duration;

		/// <summary>
		/// Milliseconds the fade-out takes.
		/// </summary>
		public int FadeDuration { get; set; }

		Toast(UIView parent, string text, float duration)
		{
			_parent = parent;
			_duration = duration;
			AddSubview(new UILabel { Text = text, TextColor = UIColor.White });
			BackgroundColor = UIColor.Black;
		}

		public static Toast MakeText(UIView parent, string text, float duration)
		{
			return new Toast(parent, text, duration);
		}

		public void Show(UINavigationController navigationController)
		{
			var host = navigationController == null ? _parent : navigationController.View;
			// A screen closed already shows it over the one now shown.
			if (host.Window == null)
				host = UIApplication.SharedApplication.KeyWindow;
			Frame = new CGRect(0, host.Bounds.Height - 80, host.Bounds.Width, 40);
			host.AddSubview(this);
			NSTimer.CreateScheduledTimer(TimeSpan.FromSeconds(_duration), t =>
				UIView.Animate(FadeDuration / 1000.0, () => Alpha = 0, RemoveFromSuperview));
		}
	}

	public static class ViewSearchExtensions
	{
		public static T FindSubview<T>(this UIView view) where T : UIView
		{
			return view.Subviews.OfType<T>().FirstOrDefault();
		}
	}
}
