/*
 * One store's purchase service behind the static MoneyManager: buying a product, restoring earlier
 * purchases and listing what the player owns, with events for each outcome, plus the app's
 * suspend, resume and quit.
 */
using System;
using System.Collections.Generic;

public interface IMoneyManager
{
	event Action<IAPProduct> PurchaseSucceeded;
	event Action<IAPProduct> PurchaseFailed;
	event Action PurchasesRestoreSucceeded;
	event Action PurchasesRestoreFailed;

	void Init();
	void Dispose();
	void Purchase(IAPProduct pProduct);
	void RestorePurchases();
	List<IAPProduct> GetPurchasedProducts();
	void OnAppSuspend();
	void OnAppResume();
	void OnAppQuit();
}
