/*
 * Reports play sessions, the build's edition and ad setup, and purchase outcomes as analytics
 * events, and the object is kept alive across scene loads so one instance covers the whole run.
 * Start picks dev keys outside publish builds, waits a second, then subscribes to purchase
 * attempts and records the session start and edition once. Pause and resume end and start
 * sessions, and levelsPlayedInSession is the shared counter: scene loads raise it and each session
 * start or end resets it to zero.
 */
using UnityEngine;
using System.Collections;
public class GameAnalyticsManager : MonoBehaviour
{
	static public string GA_DEV_GAMEKEY = "YOUR_GA_DEV_GAMEKEY";
	static public string GA_DEV_SECRETKEY = "YOUR_GA_DEV_SECRETKEY";
	static public string GA_DEV_DATAKEY = "YOUR_GA_DEV_DATAKEY";
	static public string GA_PROD_GAMEKEY = "YOUR_GA_PROD_GAMEKEY";
	static public string GA_PROD_SECRETKEY = "YOUR_GA_PROD_SECRETKEY";
	static public string GA_PROD_DATAKEY = "YOUR_GA_PROD_DATAKEY";
	static public string GA_LITE_GAMEKEY = "YOUR_GA_LITE_GAMEKEY";
	static public string GA_LITE_SECRETKEY = "YOUR_GA_LITE_SECRETKEY";
	static public string GA_LITE_DATAKEY = "YOUR_GA_LITE_DATAKEY";
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	private IEnumerator Start()
	{
		// Dev keys replace the configured ones for any non-publish build and always in the editor;
		// publish builds on device keep whatever the settings already hold.
		if ((BuildSettings.BuildType != HVBuildType.Publish) || Application.isEditor)
		{
			GA.SettingsGA.GameKey = GA_DEV_GAMEKEY;
			GA.SettingsGA.ApiKey = GA_DEV_SECRETKEY;
		}
		
		// Purchase attempts and the first session event are only recorded after this one-second
		// delay.
		yield return new WaitForSeconds(1);
		
		MoneyManager.ProductPurchaseAttempted += OnProductPurchaseAttempted;
		
		RecordSessionStart();
		RecordSku();
	}
	
	void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			RecordSessionEnd();
		}
		else
		{
			RecordSessionStart();
		}
	}
	
	void OnApplicationQuit()
	{
		RecordSessionEnd();
	}
	
	int levelsPlayedInSession = 0;
	
	/// <summary>
	/// Only scenes with build index 3 or higher count as played levels.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		if (level >= 3)
		{
			levelsPlayedInSession++;
		}
	}
	
	void RecordSessionStart()
	{
		GA.API.Design.NewEvent("Session:Start");
		levelsPlayedInSession = 0;
	}
	
	void RecordSessionEnd()
	{
		GA.API.Design.NewEvent("Session:End", levelsPlayedInSession);
		levelsPlayedInSession = 0;
	}
	
	/// <summary>
	/// Several edition events can go out together, but Ads and AdsFree never both do: Ads wins. For
	/// example, a Chartboost Lite build without the unlock sends Sku:Lite and Sku:Ads.
	/// </summary>
	void RecordSku()
	{
		bool sendSkuFull = false;
		bool sendSkuAds = false;
		bool sendSkuAdsFree = false;
		bool sendSkuLite = false;
		
		if (BuildSettings.BuildAdvertising == HVBuildAdvertising.Chartboost)
		{
			if (BuildSettings.BuildVariant == HVBuildVariant.Lite)
			{
				if (Managers.Profile.IAP_GameUnlock_Unlocked_Get())
				{
					sendSkuFull = true;
					sendSkuAdsFree = true;
				}
				else
				{
					sendSkuAds = true;
					sendSkuLite = true;
				}
			}
			else if (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
			{
				if (Managers.Profile.IAP_AdFree_Get())
				{
					sendSkuFull = true;
					sendSkuAdsFree = true;
				}
				else
				{
					sendSkuAds = true;
				}
			}
			else if (BuildSettings.BuildLanguage == HVBuildLanguage.Chinese)
			{
				sendSkuFull = true;
				sendSkuAds = true;
			}
			else
			{
				sendSkuFull = true;
			}
		}
		else
		{
			if (BuildSettings.BuildVariant == HVBuildVariant.Lite)
			{
				sendSkuLite = true;
			}
			else
			{
				sendSkuFull = true;
			}
		}

		if (sendSkuFull)
		{
			GA.API.Design.NewEvent("Sku:Full");			
		}
		
		if (sendSkuLite)
		{
			GA.API.Design.NewEvent("Sku:Lite");			
		}
		
		if (sendSkuAds)
		{
			GA.API.Design.NewEvent("Sku:Ads");
		}
		else if (sendSkuAdsFree)
		{
			GA.API.Design.NewEvent("Sku:AdsFree");
		}
	}
	
	void OnProductPurchaseAttempted(IAPProduct product, bool success)
	{
		if (success)
		{
			GA.API.Design.NewEvent("PurchaseSuccess:" + product.ToString());
			// The amount is sent in hundredths of a dollar, so a price of 2.49 becomes 249, and
			// the cast drops any further fraction.
			GA.API.Business.NewEvent("Purchase:" + product.ToString(), "USD", (int) (MoneyManager.GetPrice(product) * 100));
		}
		else
		{
			GA.API.Design.NewEvent("PurchaseFailure:" + product.ToString());
		}
	}
}
