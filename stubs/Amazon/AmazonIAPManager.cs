// Stand-in for the Amazon in-app purchasing event manager: the static events AmazonIAP raises.
using System;
using UnityEngine;

public class AmazonIAPManager : MonoBehaviour
{
	public static event Action<string, bool> ProductListReceived;
	public static event Action<string, bool> ProductPurchased;
	public static event Action<string, bool> ProductDataReceived;

	internal static void OnProductListReceived(string productList, bool success)
	{
		if (ProductListReceived != null)
			ProductListReceived(productList, success);
	}

	internal static void OnProductPurchased(string productId, bool success)
	{
		if (ProductPurchased != null)
			ProductPurchased(productId, success);
	}
}
