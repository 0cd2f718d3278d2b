/*
 * Reports installs and in-app purchases to the Playnomics analytics plugin. Awake adds a
 * Playnomics component to the same GameObject, configures it and starts it with an app id chosen
 * from the build target, variant and language. The manager is marked initialized only when an id
 * was found. Start then sends the saved install time as user info, and the purchase methods send
 * transactions. Every reporting method does nothing when initialization did not happen. The
 * Purchased* helpers map game products to item names and prices and all go through PurchaseItem.
 */
using UnityEngine;
using PlaynomicsPlugin;

public class PlaynomicsManager : MonoBehaviour {
	const long APPID_BAGIT_IPAD = 0L; // placeholder app id
	const long APPID_BAGIT_IPHONE = 0L; // placeholder app id
	const long APPID_BAGIT_LITE_IOS = 0L; // placeholder app id
	const long APPID_BAGIT_CHINA_IOS = 0L; // placeholder app id
	const long APPID_BAGIT_GOOGLE = 0L; // placeholder app id
	const long APPID_BAGIT_GOOGLE_LITE = 0L; // placeholder app id
	const long APPID_BAGIT_AMAZON = 0L; // placeholder app id
	const long APPID_BAGIT_AMAZON_LITE = 0L; // placeholder app id
	
	/// <summary>
	/// Set only in Awake, after startPlaynomics is called. Every reporting method checks it, so
	/// calls are silently dropped when GetAppId matched no platform.
	/// </summary>
	bool initialized=false;
	Playnomics playnomics;
	
	void Awake()
	{
		playnomics = this.gameObject.AddComponent<Playnomics>();
		playnomics.EnableLogging = false;
		playnomics.TestMode = false;
		playnomics.PushNotificationEnabled = true;
		
		// -1 means the build target matched none of the known platforms, so the plugin is never
		// started.
		long appID = GetAppId();
		if (appID != -1L)
		{
			playnomics.startPlaynomics(appID);
			initialized = true;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if (initialized == true)
		{
			// Set user info to include installTime
			playnomics.userInfo(
							null, // userId
							null, // name
							null, // sex
							null, // year
							null, // imageURL
							null, // email
							null, // altID
							Managers.Profile.Analytics_InstallTime_Get()); // installTime			 
		}
	}
	
	public void PurchaseCurrency(string itemId, double gameCurrencyAdded, double realMoneySpent)
	{
		if (initialized == true)
		{
			long transactionId = -1L;			
			
			if (transactionId == -1L)
			{
				// The id is drawn after seeding Unity's shared generator with the whole seconds
				// since startup; for example, Time.time 12.7 gives seed 12.
				Random.seed = (int)Time.time;
				transactionId = Random.Range(0, int.MaxValue);
			}
			
			// A positive spend is flipped to negative, so 0.99 is sent as -0.99 next to the
			// positive virtual currency gained. Zero or negative amounts pass through unchanged.
			if (realMoneySpent > 0)
			{
				realMoneySpent *= -1;
			}

			TransactionCurrency[] currency = new TransactionCurrency[2];
			currency[0] = TransactionCurrency.createVirtual(gameCurrencyAdded, itemId);
			currency[1] = TransactionCurrency.createReal(realMoneySpent);
			
			playnomics.transaction(
				transactionId, 
				TransactionType.UNKNOWN, 
				currency, 
				null,
				null,
				null);
		}
	}
	
	public void PurchaseItem(string itemId, int quantity, double realMoneyPrice)
	{
		if (initialized == true)
		{
			long transactionId = -1L;
			
			if (transactionId == -1L)
			{
				Random.seed = (int)Time.time;
				transactionId = Random.Range(0, int.MaxValue);
			}
			
			TransactionCurrency[] currency = new TransactionCurrency[1] {TransactionCurrency.createReal(realMoneyPrice)};
			
			playnomics.transaction(
				transactionId, 
				TransactionType.ITEM_PURCHASE, 
				currency, 
				itemId,
				quantity,
				null);
		}
	}
	
	public void PurchasedGameUnlock()
	{
		PurchaseItem("FullGameUnlock", 1, MoneyManager.GetPrice(IAPProduct.GameUnlock));
	}
	
	public void PurchasedAdFree()
	{
		PurchaseItem("AdFree", 1, MoneyManager.GetPrice(IAPProduct.AdFree));
	}
	
	public void PurchasedPack(IAPProduct product)
	{
		// A product with no case below leaves the id empty and is not reported.
		string itemId = string.Empty;
		
		switch (product)
		{
		case IAPProduct.Rampage:
			itemId = "RampagePack";
			break;
		case IAPProduct.Puzzle:
			itemId = "PuzzlePack";
			break;
		case IAPProduct.Frankenfizzy:
			itemId = "FizzyPack";
			break;
		case IAPProduct.BalancedBreakfast:
			itemId = "BalancedBreakfastPack";
			break;
		case IAPProduct.UltimateBagger:
			itemId = "UltimateBaggerPack";
			break;
		case IAPProduct.EndlessRampage:
			itemId = "EndlessRampagePack";
			break;
		case IAPProduct.PowerSurge:
			itemId = "PowerSurgePack";
			break;
		}
		
		if (!string.IsNullOrEmpty(itemId))
		{
			PurchaseItem(itemId, 1, MoneyManager.GetPrice(product));
		}
	}
	
	/// <summary>
	/// Android uses the Lite id for both the Lite and AdUnlock variants. Universal iOS checks
	/// language before variant, so a Chinese Lite build gets the China id. iPhone uses one id
	/// whatever the variant. Any other target returns -1.
	/// </summary>
	long GetAppId()
	{
		long appId = -1L;
		
		if (BuildSettings.BuildTarget == HVBuildTarget.Android)
		{
			if (BuildSettings.BuildVariant == HVBuildVariant.Lite ||
				BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
			{
				appId = APPID_BAGIT_GOOGLE_LITE;
			}
			else
			{
				appId = APPID_BAGIT_GOOGLE;
			}
		}
		else if (BuildSettings.BuildTarget == HVBuildTarget.iOSUniversal)
		{
			if (BuildSettings.BuildLanguage == HVBuildLanguage.Chinese)
			{
				appId = APPID_BAGIT_CHINA_IOS;
			}
			else if (BuildSettings.BuildVariant == HVBuildVariant.Lite ||
				BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
			{
				appId = APPID_BAGIT_LITE_IOS;
			}
			else
			{
				appId = APPID_BAGIT_IPAD;
			}
		}
		else if (BuildSettings.BuildTarget == HVBuildTarget.iOSiPhone)
		{
			appId = APPID_BAGIT_IPHONE;
		}
		
		return appId;
	}
}
