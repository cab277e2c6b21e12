using System;
using UIKit;
using PianoCompanion.Engine.Services;
using PianoCompanion.Helper;

namespace PianoCompanion.Screens
{
	/// <summary>
	/// Opens the custom scale dialog for a new scale (or the given one) and keeps what it saves or removes in the scale service.
	/// </summary>
	public sealed class CustomScaleViewController
	{
		public Action Closed { get; set; }

		public Scale Scale { get; set; }

		public void ShowFor(UINavigationController navigationController)
		{
			var scale = Scale;
			var dialog = new CustomScaleDialog(scale);
			dialog.ScaleSaved = saved => {
				if (scale == null)
					DataSource.ScaleService.AddCustomScale(saved);
				else
					DataSource.ScaleService.UpdateCustomScale(saved);
				Close(navigationController);
			};
			dialog.ScaleRemoved = () => {
				DataSource.ScaleService.RemoveCustomScale(scale);
				Close(navigationController);
			};
			navigationController.PushViewController(dialog, true);
		}

		void Close(UINavigationController navigationController)
		{
			navigationController.PopViewController(true);
			if (Closed != null)
				Closed();
		}
	}
}
