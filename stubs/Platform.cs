// Stands in for the iOS namespaces the app imports with nothing or almost nothing used from them:
// AVFoundation (the audio-session interruption arguments), SystemConfiguration (reachability
// types) and StoreKit.
// The store answers as a fresh user: nothing is bought here.
using System;

namespace AVFoundation
{
	public class AVAudioSessionInterruptionEventArgs : EventArgs
	{
	}
}

namespace SystemConfiguration
{
	public class NetworkReachability
	{
	}

	[Flags]
	public enum NetworkReachabilityFlags
	{
	}
}

// StoreKit: the store answers as to a user who has paid for nothing: every payment fails, and the
// host prints the request ("store: buy ID declined").
namespace StoreKit
{
	using System.Collections.Generic;
	using Foundation;

	public enum SKPaymentTransactionState
	{
		Purchased = 1, Failed, Restored
	}

	public class SKPayment : NSObject
	{
		public string ProductIdentifier { get; private set; }
		public static SKPayment CreateFrom (string productIdentifier) => new SKPayment { ProductIdentifier = productIdentifier };
	}

	public class SKPaymentTransaction : NSObject
	{
		public SKPayment Payment { get; internal set; }
		public SKPaymentTransactionState TransactionState { get; internal set; }
	}

	public abstract class SKPaymentTransactionObserver : NSObject
	{
		public abstract void UpdatedTransactions (SKPaymentQueue queue, SKPaymentTransaction[] transactions);
	}

	public class SKPaymentQueue : NSObject
	{
		readonly List<SKPaymentTransactionObserver> _observers = new List<SKPaymentTransactionObserver> ();
		public static SKPaymentQueue DefaultQueue { get; } = new SKPaymentQueue ();
		public void AddTransactionObserver (SKPaymentTransactionObserver observer) => _observers.Add (observer);
		public void RemoveTransactionObserver (SKPaymentTransactionObserver observer) => _observers.Remove (observer);
		public void FinishTransaction (SKPaymentTransaction transaction) { }

		public void AddPayment (SKPayment payment)
		{
			UIKit.TextHost.Print ("store: buy " + payment.ProductIdentifier + " declined");
			var transaction = new SKPaymentTransaction { Payment = payment, TransactionState = SKPaymentTransactionState.Failed };
			foreach (var observer in _observers.ToArray ())
				observer.UpdatedTransactions (this, new[] { transaction });
		}
	}
}
