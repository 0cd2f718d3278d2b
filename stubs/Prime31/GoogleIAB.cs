// Stand-in for Prime31's Google Play billing plug-in (no store here): billing answers unpaid, nothing is owned and every purchase fails.
using UnityEngine;

public static class GoogleIAB
{
	public static void init(string publicKey)
	{
		GoogleIABManager.BillingSupported();
	}

	public static void queryInventory(string[] skus)
	{
		GoogleIABManager.QueryInventorySucceeded();
	}

	public static void purchaseProduct(string sku)
	{
		GoogleIABManager.PurchaseFailed("Purchase of " + sku + " failed: no payment can be made here.");
	}

	public static void consumeProduct(string sku)
	{
		// Nothing is ever owned, so there is nothing to consume and nothing to answer.
		Debug.Log("GoogleIAB: nothing to consume for " + sku);
	}

	public static void unbindService()
	{
	}
}

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
}
