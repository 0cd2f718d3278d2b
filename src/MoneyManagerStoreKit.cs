/*
 * Holds the StoreKit product id table for the build, while purchasing and restoring are always
 * reported as failed. The constructor sets the currency ids; Init then adds the game-unlock and
 * ad-free ids (Lite and AdUnlock builds only) and the pack ids, and prefixes each relative id with
 * the bundle id. No MoneyManagerProductList is built and isInitialized is not assigned, so
 * IsInitialized returns false and GetPurchasedProducts returns a new empty list on every call.
 */
using System;
using UnityEngine;

public class MoneyManagerStoreKit : IMoneyManager
{
	// Events.
	public event Action<IAPProduct> PurchaseSucceeded;
	public event Action<IAPProduct> PurchaseFailed;
	public event Action PurchasesRestoreSucceeded;
	public event Action PurchasesRestoreFailed;
	
	// Members.
	private bool											isInitialized;
	private System.Collections.Generic.Dictionary<IAPProduct, string>	products;
	private MoneyManagerProductList							productList;
	private System.Collections.Generic.List<IAPProduct>		purchasedProducts;
	
	public MoneyManagerStoreKit()
	{
		products = new System.Collections.Generic.Dictionary<IAPProduct, string>()
		{
			{ IAPProduct.CurrencyDoubler,		".currency.doubler" },
			{ IAPProduct.CurrencyTier1,			".currency.tier1" },
			{ IAPProduct.CurrencyTier2,			".currency.tier2" },
			{ IAPProduct.CurrencyTier3,			".currency.tier3" },
			{ IAPProduct.CurrencyTier4,			".currency.tier4" }
		};
	}

	public void Init()
	{
		// Init must run only once. A second call reaches products.Add with keys that already
		// exist, and Dictionary.Add throws.
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
		{
			products.Add(IAPProduct.GameUnlock,		".gameunlock");
			products.Add(IAPProduct.AdFree,				".adfree");
		}
		products.Add(IAPProduct.Rampage,			".packunlock.rampage");
		products.Add(IAPProduct.Puzzle,				".packunlock.puzzle");
		products.Add(IAPProduct.Frankenfizzy,		".packunlock.frankenfizzy");
		products.Add(IAPProduct.EndlessRampage,		".packunlock.endlessrampage");
		products.Add(IAPProduct.PowerSurge,			".packunlock.powersurge");
		products.Add(IAPProduct.BalancedBreakfast,	".packunlock.bb");
		products.Add(IAPProduct.FoodFight,			".packunlock.foodfight");

		MakeProductIdsUnique();
	}
	
	public void Dispose()
	{
	}
	
	public bool IsInitialized()
	{
		return isInitialized;
	}
	
	public System.Collections.Generic.List<IAPProduct> GetPurchasedProducts()
	{
		return new System.Collections.Generic.List<IAPProduct>();
	}

	/// <summary>
	/// Reports failure straight away with the requested product; no store call is made.
	/// </summary>
	public void Purchase(IAPProduct pProduct)
	{
		if (PurchaseFailed != null)
			PurchaseFailed(pProduct);
	}
	
	public void RestorePurchases()
	{
		if (PurchasesRestoreFailed != null)
			PurchasesRestoreFailed();
	}

	private void MakeProductIdsUnique()
	{
		System.Collections.Generic.Dictionary<IAPProduct, string> uniqueDict =
			new System.Collections.Generic.Dictionary<IAPProduct, string>();
		foreach (System.Collections.Generic.KeyValuePair<IAPProduct, string> pair in products)
		{
			string value = pair.Value;
			// Ids starting with '.' are relative: with bundle id B, ".packunlock.puzzle" becomes B
			// followed by ".packunlock.puzzle". Every entry here starts with a dot.
			if (value[0] == '.')
				uniqueDict.Add(pair.Key, Settings.Debug.bundleID + value);
			else
				uniqueDict.Add(pair.Key, value);
		}
		products = uniqueDict;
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
