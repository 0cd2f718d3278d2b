// Stand-in for the Amazon in-app purchasing plug-in (no store here): billing answers unpaid, every purchase fails.
public static class AmazonIAP
{
	public static void Init(string[] skus)
	{
		AmazonIAPManager.OnProductListReceived(string.Join(",", skus), true);
	}

	public static void Purchase(string sku)
	{
		AmazonIAPManager.OnProductPurchased(sku, false);
	}
}
