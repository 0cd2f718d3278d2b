/*
 * Connects the game's IAPProduct values to Amazon in-app purchase ids and turns Amazon callbacks
 * into the shared purchase events. Init puts a GameObject with AmazonIAPManager under
 * Managers.instance, rewrites the ids for the build variant, wraps them in a
 * MoneyManagerProductList and passes every id to AmazonIAP.Init. Purchase sends the mapped id to
 * AmazonIAP, and OnProductPurchased maps the returned id back, records the product and raises
 * PurchaseSucceeded or PurchaseFailed. The manager counts as initialized only after the product
 * list callback arrives, and Dispose removes the three static handlers that Init added.
 */
using System;
using UnityEngine;

public class MoneyManagerAmazon : IMoneyManager
{
	// Events.
	public event Action<IAPProduct> PurchaseSucceeded;
	public event Action<IAPProduct> PurchaseFailed;
	public event Action PurchasesRestoreSucceeded;
	public event Action PurchasesRestoreFailed;

	// Members.
	private bool											isInitialized;
	/// <summary>
	/// Product-to-id map; MakeProductIdsUnique replaces it during Init, so any id read after Init
	/// carries the variant suffix.
	/// </summary>
	private System.Collections.Generic.Dictionary<IAPProduct, string>	products;
	private MoneyManagerProductList							productList;
	/// <summary>
	/// Products confirmed by a successful purchase callback, with no duplicates;
	/// GetPurchasedProducts returns this same list, not a copy.
	/// </summary>
	private System.Collections.Generic.List<IAPProduct>		purchasedProducts;

	public MoneyManagerAmazon()
	{
		products = new System.Collections.Generic.Dictionary<IAPProduct, string>()
		{
			{ IAPProduct.Rampage,				"bagit_iap_packunlock_rampage" },
			{ IAPProduct.Puzzle,				"bagit_iap_packunlock_puzzle" },
			{ IAPProduct.Frankenfizzy,			"bagit_iap_packunlock_frankenfizzy" },
			{ IAPProduct.UltimateBagger,		"bagit_iap_packunlock_ultimatebagger" },
			{ IAPProduct.EndlessRampage,		"bagit_iap_packunlock_endlessrampage" },
			{ IAPProduct.PowerSurge,			"bagit_iap_packunlock_powersurge" },
			{ IAPProduct.CurrencyDoubler,		"bagit_iap_currency_doubler" },
			{ IAPProduct.CurrencyTier1,			"bagit_iap_currency_tier1" },
			{ IAPProduct.CurrencyTier2,			"bagit_iap_currency_tier2" },
			{ IAPProduct.CurrencyTier3,			"bagit_iap_currency_tier3" },
			{ IAPProduct.CurrencyTier4,			"bagit_iap_currency_tier4" },
			{ IAPProduct.BalancedBreakfast,		"bagit_iap_packunlock_balancedbreakfast" },
			{ IAPProduct.FoodFight,				"bagit_iap_packunlock_foodfight" },
			{ IAPProduct.GameUnlock,			"bagit_iap_gameunlock" },
			{ IAPProduct.AdFree,				"bagit_iap_adfree" }
		};

		purchasedProducts = new System.Collections.Generic.List<IAPProduct>();
	}
	
	public void Init()
	{
		GameObject go = new GameObject("AmazonIAPManager");
		go.transform.parent = Managers.instance.transform;
		go.AddComponent<AmazonIAPManager>();

		// Must run before the product list is built, so that both the list and AmazonIAP.Init see
		// the suffixed ids.
		MakeProductIdsUnique();
		productList = new MoneyManagerProductList(products);
		// These are static events, so Dispose has to remove the handlers or they keep this
		// instance reachable and keep firing on it.
		AmazonIAPManager.ProductListReceived += OnProductListReceived;
		AmazonIAPManager.ProductPurchased += OnProductPurchased;
		AmazonIAPManager.ProductDataReceived += OnProductDataReceived;
		AmazonIAP.Init(productList.GetProductIds().ToArray());
	}
	
	public void Dispose()
	{
		AmazonIAPManager.ProductListReceived -= OnProductListReceived;
		AmazonIAPManager.ProductPurchased -= OnProductPurchased;
		AmazonIAPManager.ProductDataReceived -= OnProductDataReceived;
	}
	
	public bool IsInitialized()
	{
		return isInitialized;
	}
	
	public System.Collections.Generic.List<IAPProduct> GetPurchasedProducts()
	{
		return purchasedProducts;
	}
	
	public void Purchase(IAPProduct pProduct)
	{
		// Both early exits reuse the purchase callback with the id "N/A". No id in the table
		// equals it, so ProductFromValue gives IAPProduct.None and PurchaseFailed fires with None
		// rather than with pProduct.
		if (!IsInitialized())
		{
			OnProductPurchased("N/A", false);
			return;
		}

		string compare = productList.ValueFromProduct(pProduct);
		if (compare == null)
		{
			OnProductPurchased("N/A", false);
			return;
		}

		AmazonIAP.Purchase(compare);
	}
	
	public void RestorePurchases()
	{
		// No restore request is sent to Amazon; listeners always receive a failure.
		if (PurchasesRestoreFailed != null)
			PurchasesRestoreFailed();
	}
	
	private void MakeProductIdsUnique()
	{
		System.Collections.Generic.Dictionary<IAPProduct, string> uniqueDict =
			new System.Collections.Generic.Dictionary<IAPProduct, string>();
		foreach (System.Collections.Generic.KeyValuePair<IAPProduct, string> pair in products)
		{
			// Lite and AdUnlock builds use their own ids: for example "bagit_iap_adfree" becomes
			// "bagit_iap_adfree_lite".
			if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
				uniqueDict.Add(pair.Key, pair.Value + "_lite");
			else
				uniqueDict.Add(pair.Key, pair.Value);
		}
		products = uniqueDict;
	}
	
	private void OnProductListReceived(string pProductList, bool pSuccess)
	{
		// Set on any product list reply, including one where pSuccess is false.
		isInitialized = true;
	}
	
	private void OnProductPurchased(string pProductId, bool pSuccess)
	{
		// Unknown ids, including the "N/A" sent by Purchase, map to IAPProduct.None, and that goes
		// to PurchaseFailed even when pSuccess is true.
		IAPProduct product = productList.ProductFromValue(pProductId);

		if (pSuccess && product != IAPProduct.None)
		{
			if (!purchasedProducts.Contains(product))
				purchasedProducts.Add(product);

			if (PurchaseSucceeded != null)
				PurchaseSucceeded(product);
		}
		else
		{
			if (PurchaseFailed != null)
				PurchaseFailed(product);
		}
	}
	
	private void OnProductDataReceived(string pProductId, bool pSuccess)
	{
	}
	
	public void OnAppResume()
	{
	}
	
	public void OnAppSuspend()
	{
	}
	
	public void OnAppQuit()
	{
	}
}
