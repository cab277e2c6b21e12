/*
 * Keeps the settings manager given to its constructor in a private field. The class exposes
 * nothing beyond that constructor.
 */
using Zendelix.Services;
using Foundation;
using StoreKit;
using Cirrious.CrossCore;
using MonoTouch.Dialog;

namespace PianoCompanion.Helper
{
	public sealed class PaymentService
	{
		private ISettingsManager _settingsManager;

		public PaymentService (ISettingsManager c)
		{
			_settingsManager = c;
		}
	}
}
