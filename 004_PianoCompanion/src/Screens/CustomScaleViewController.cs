using System;
using UIKit;

namespace PianoCompanion.Screens
{
	public sealed class CustomScaleViewController
	{
		public Action Closed { get; set; }

		public void ShowFor(UINavigationController navigationController)
		{
		}
	}
}
