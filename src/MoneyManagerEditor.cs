/*
 * Stands in for a store inside the Unity editor: Init marks it ready at once, every Purchase is
 * logged and succeeds immediately, and restoring always reports failure.
 */
using System;
using UnityEngine;

public class MoneyManagerEditor : IMoneyManager
{
	// Events.
	public event Action<IAPProduct> PurchaseSucceeded;
	public event Action<IAPProduct> PurchaseFailed;
	public event Action PurchasesRestoreSucceeded;
	public event Action PurchasesRestoreFailed;

	// Members.
	private bool											isInitialized;
	private System.Collections.Generic.List<IAPProduct>		purchasedProducts = new System.Collections.Generic.List<IAPProduct>();

	public void Init()
	{
		isInitialized = true;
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
		return purchasedProducts;
	}

	public void Purchase(IAPProduct pProduct)
	{
		Debug.Log("Purchasing product: " + pProduct.ToString());
		// Added without a duplicate check, so buying the same product twice lists it twice.
		purchasedProducts.Add(pProduct);
		if (PurchaseSucceeded != null)
			PurchaseSucceeded(pProduct);
	}
	
	public void RestorePurchases()
	{
		if (PurchasesRestoreFailed != null)
			PurchasesRestoreFailed();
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
