// Stand-in for Prime31's Google In-App Billing plugin for Android. Billing is reported available, but no
// payment is ever taken: every purchase answers purchaseFailedEvent and a restore answers
// transactionRestoreFailedEvent. Answers arrive on the next frame, as the store's would.
using UnityEngine;
using System;

public static class IABAndroid
{
	public static void init(string publicKey)
	{
		Host.Log("[GoogleIAB] init");
	}

	public static void startCheckBillingAvailableRequest()
	{
		Host.Log("[GoogleIAB] startCheckBillingAvailableRequest");
		PluginMessages.Send(delegate { IABAndroidManager.BillingSupported(true); });
	}

	public static void purchaseProduct(string productId)
	{
		Host.Log("[GoogleIAB] purchaseProduct " + productId + ": not paid");
		PluginMessages.Send(delegate { IABAndroidManager.PurchaseFailed("payment not completed for " + productId); });
	}

	public static void restoreTransactions()
	{
		Host.Log("[GoogleIAB] restoreTransactions: no paid purchases");
		PluginMessages.Send(delegate { IABAndroidManager.TransactionRestoreFailed("no purchases to restore"); });
	}
}

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> transactionRestoreFailedEvent;

	// Never raised: nothing is ever paid for, cancelled by the store or restored.
#pragma warning disable 0067
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action transactionsRestoredEvent;
#pragma warning restore 0067

	internal static void BillingSupported(bool supported)
	{
		PluginMessages.Raise(billingSupportedEvent, supported);
	}

	internal static void PurchaseFailed(string error)
	{
		PluginMessages.Raise(purchaseFailedEvent, error);
	}

	internal static void TransactionRestoreFailed(string error)
	{
		PluginMessages.Raise(transactionRestoreFailedEvent, error);
	}
}
