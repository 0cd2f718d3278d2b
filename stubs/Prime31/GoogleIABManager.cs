// Stand-in for Prime31's Google Play billing event manager: the static events GoogleIAB raises.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	/// <summary>
	/// Reports empty lists, where Google Play would return the player's purchases and the requested
	/// products' details.
	/// </summary>
	internal static void QueryInventorySucceeded()
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
	}

	internal static void PurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error);
	}
}
