/*
 * Stand-in for the ad networks, which can't be had here: no ad is ever available, so none is shown.
 */
using System.Threading.Tasks;
using UIKit;
using Zendelix.Services;

namespace PianoCompanion.Helper
{
	public sealed class NoAdProvider : IAdProvider, IAdActivityProvider
	{
		public Task<bool> TryShow(UIViewController controller)
		{
			return Task.FromResult(false);
		}

		public Task<bool> TryShowInMenu(UIViewController controller)
		{
			return Task.FromResult(false);
		}

		public Task<bool> AdsAvailable(PopupAdPlacement placement)
		{
			return Task.FromResult(false);
		}

		public void ShowAd(PopupAdPlacement placement, object activity)
		{
		}

		public object GetCurrentActivity()
		{
			return null;
		}
	}
}
