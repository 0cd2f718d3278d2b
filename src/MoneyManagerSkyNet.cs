/*
 * Runs purchases through the SkyNet SDK, driven by static SkyNetSDKController events. Init builds
 * the product list, subscribes the handlers, and is ready at once if the player is already
 * authenticated; otherwise the first products sync makes it ready, and logging out clears that.
 * The purchase callback's data is not parsed for an id, so Purchase stores the requested product
 * in productBeingPurchased, and the callbacks report that product and then reset it to None.
 * Synced data is read as the owned ids and replayed as PurchaseSucceeded events, which serves as
 * the restore path.
 */
using System;
using UnityEngine;

public class MoneyManagerSkyNet : IMoneyManager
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
	/// <summary>
	/// Product of the purchase in progress, or None when nothing is pending; only one purchase is
	/// tracked at a time.
	/// </summary>
	private IAPProduct										productBeingPurchased;

	public MoneyManagerSkyNet()
	{
		// The two unsupported entries map to empty strings. ValueFromProduct returns these as
		// non-null values, and OnSynced skips empty ids, so they never map back to a product.
		products = new System.Collections.Generic.Dictionary<IAPProduct, string>()
		{
			{ IAPProduct.GameUnlock,			"BagIt_SkyNet_GameUnlock" },
			{ IAPProduct.Rampage,				"bagit_iap_packunlock_rampage" },
			{ IAPProduct.Puzzle,				"bagit_iap_packunlock_puzzle" },
			{ IAPProduct.Frankenfizzy,			"bagit_iap_packunlock_frankenfizzy" },
			{ IAPProduct.UltimateBagger,		"bagit_iap_packunlock_ultimatebagger" },
			{ IAPProduct.EndlessRampage,		"bagit_iap_packunlock_endlessrampage" },
			{ IAPProduct.PowerSurge,			"bagit_iap_packunlock_powersurge" },
			// Unsupported IAP products.
			{ IAPProduct.BalancedBreakfast,		string.Empty },
			{ IAPProduct.FoodFight,				string.Empty }
		};

		purchasedProducts = new System.Collections.Generic.List<IAPProduct>();
		productBeingPurchased = IAPProduct.None;
	}
	
	public void Init()
	{
		productList = new MoneyManagerProductList(products);
		
		SkyNetSDKController.__loggedIn += OnLoggedIn;
		SkyNetSDKController.__loggedOut += OnLoggedOut;
		SkyNetSDKController.__productsSynced += OnSynced;
		SkyNetSDKController.__productPurchased += OnProductPurchased;
		SkyNetSDKController.__dashboardDisappear += OnDashboardDisappeared;
		
		// When the player is not yet authenticated, isInitialized stays false until OnSynced runs.
		if (SkyNet.IsPlayerAuthenticated())
			isInitialized = true;
	}
	
	public void Dispose()
	{
		SkyNetSDKController.__loggedIn -= OnLoggedIn;
		SkyNetSDKController.__loggedOut -= OnLoggedOut;
		SkyNetSDKController.__productsSynced -= OnSynced;
		SkyNetSDKController.__productPurchased -= OnProductPurchased;
		SkyNetSDKController.__dashboardDisappear -= OnDashboardDisappeared;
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
		// Early failures go through OnDashboardDisappeared, which raises PurchaseFailed with
		// productBeingPurchased (normally None here) rather than with pProduct.
		if (!IsInitialized())
		{
			OnDashboardDisappeared(string.Empty);
			return;
		}

		string value = productList.ValueFromProduct(pProduct);
		if (value == null)
		{
			OnDashboardDisappeared(string.Empty);
			return;
		}

		// Must be set before the SDK call so that the purchase callback knows which product it
		// refers to.
		productBeingPurchased = pProduct;
		SkyNet.PurchaseProduct(value);
	}
	
	public void RestorePurchases()
	{
		// SkyNet doesn't have an explicit restore purchases method, and we take care
		// of that in OnSynced() anyway.
	}

	private void OnLoggedIn(string pData)
	{
	}
	
	private void OnLoggedOut(string pData)
	{
		isInitialized = false;
	}
	
	private void OnSynced(string pData)
	{
		Debug.Log(pData);
		// "<ERROR>" is the SDK's failure reply. On an error nothing is restored, but the manager
		// still becomes initialized below.
		if (pData != "<ERROR>")
		{
			// The purchased items are stored in a comma separated string.
			string[] ids = pData.Split(',');
			// For example, "a,,b" splits into "a", "", "b": the empty part is skipped, and ids
			// that map to None are dropped.
			for (int i = 0; i < ids.Length; i++)
			{
				if (string.IsNullOrEmpty(ids[i]))
					continue;

				IAPProduct product = productList.ProductFromValue(ids[i]);
				if (product != IAPProduct.None)
				{
					purchasedProducts.Add(product);
					if (PurchaseSucceeded != null)
						PurchaseSucceeded(product); // Restore items.
				}
			}
		}

		// Set after both success and error, so a failed sync still lets Purchase go ahead.
		isInitialized = true;
	}
	
	private void OnProductPurchased(string pData)
	{
		Debug.Log(pData);
		if (pData != "<ERROR>")
		{
			purchasedProducts.Add(productBeingPurchased);
			Debug.Log("Purchase successful!");
			// Tell the external system about it.
			if (PurchaseSucceeded != null)
				PurchaseSucceeded(productBeingPurchased);

			productBeingPurchased = IAPProduct.None;
		}
		else // SkyNet returned an error and is displaying its dashboard. We'll handle it.
		{
			// Errors take the dashboard-closed path, so PurchaseFailed fires once with the pending
			// product and the slot is cleared.
			OnDashboardDisappeared(pData);
		}
	}
	
	private void OnDashboardDisappeared(string pData)
	{
		if (PurchaseFailed != null)
			PurchaseFailed(productBeingPurchased);

		productBeingPurchased = IAPProduct.None;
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
