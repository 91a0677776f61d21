// Stand-in for Prime31's Amazon In-App Purchasing plugin. Item data requests are reported; no payment is
// ever taken: every purchase request answers purchaseFailedEvent on the next frame.
using UnityEngine;
using System;

public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] skus)
	{
		Host.Log("[AmazonIAP] initiateItemDataRequest " + (skus == null ? "" : string.Join(", ", skus)));
	}

	public static void initiatePurchaseRequest(string sku)
	{
		Host.Log("[AmazonIAP] initiatePurchaseRequest " + sku + ": not paid");
		PluginMessages.Send(delegate { AmazonIAPManager.PurchaseFailed("payment not completed for " + sku); });
	}
}

public static class AmazonIAPManager
{
	public static event Action<string> purchaseFailedEvent;

	// Never raised: there is no Amazon SDK behind the stand-in, and nothing is ever paid for.
#pragma warning disable 0067
	public static event Action<bool> onSdkAvailableEvent;
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;
#pragma warning restore 0067

	internal static void PurchaseFailed(string reason)
	{
		PluginMessages.Raise(purchaseFailedEvent, reason);
	}
}

/// <summary>
/// A completed Amazon purchase.
/// </summary>
public class AmazonReceipt
{
	public string sku;
}
