/*
 * Buys a product from the store; a purchase that goes through unlocks it in the engine's settings.
 */
using Zendelix.Services;
using Foundation;
using StoreKit;
using MonoTouch.Dialog;
using PianoCompanion.Engine.Services;

namespace PianoCompanion.Helper
{
	/// <summary>
	/// Starts a store purchase and unlocks the product in settings when it completes. Buy attaches
	/// a new observer to the default payment queue, then queues a payment whose product identifier
	/// is the ProductType name, such as TriadDictionary. For each purchased or restored
	/// transaction, the observer marks that product as owned in settings. It finishes every
	/// transaction in the batch, then detaches itself after that first batch.
	/// </summary>
	public sealed class PaymentService
	{
		private ISettingsManager _settingsManager;

		public PaymentService (ISettingsManager c)
		{
			_settingsManager = c;
		}

		public void Buy (ProductType type)
		{
			SKPaymentQueue.DefaultQueue.AddTransactionObserver (new PaymentObserver (_settingsManager, type));
			SKPaymentQueue.DefaultQueue.AddPayment (SKPayment.CreateFrom (type.ToString ()));
		}

		sealed class PaymentObserver : SKPaymentTransactionObserver
		{
			readonly ISettingsManager _settingsManager;
			readonly ProductType _type;

			public PaymentObserver (ISettingsManager settingsManager, ProductType type)
			{
				_settingsManager = settingsManager;
				_type = type;
			}

			public override void UpdatedTransactions (SKPaymentQueue queue, SKPaymentTransaction[] transactions)
			{
				foreach (var transaction in transactions) {
					if (transaction.TransactionState == SKPaymentTransactionState.Purchased || transaction.TransactionState == SKPaymentTransactionState.Restored)
						_settingsManager.Settings.SetProductByType (_type);
					// Every transaction in the batch is finished, whatever its state.
					queue.FinishTransaction (transaction);
				}
				queue.RemoveTransactionObserver (this);
			}
		}
	}
}
