using UnityEngine;
using System.Collections.Generic;

public class ChartBoostControl : MonoBehaviour {
	
#region BagIt App ID's and Signatures
	const string BAGIT_IPAD_ID = "YOUR_CHARTBOOST_IPAD_APP_ID";
	const string BAGIT_IPAD_SIG = "YOUR_CHARTBOOST_IPAD_APP_SIGNATURE";
	const string BAGIT_IPHONE_ID = "YOUR_CHARTBOOST_IPHONE_APP_ID";
	const string BAGIT_IPHONE_SIG = "YOUR_CHARTBOOST_IPHONE_APP_SIGNATURE";
	const string BAGIT_LITE_ID = "YOUR_CHARTBOOST_LITE_APP_ID";
	const string BAGIT_LITE_SIG = "YOUR_CHARTBOOST_LITE_APP_SIGNATURE";
	const string BAGIT_CHINA_ID = "YOUR_CHARTBOOST_CHINA_APP_ID";
	const string BAGIT_CHINA_SIG = "YOUR_CHARTBOOST_CHINA_APP_SIGNATURE";
	const string BAGIT_GOOGLE_ID = "YOUR_CHARTBOOST_GOOGLE_APP_ID";
	const string BAGIT_GOOGLE_SIG = "YOUR_CHARTBOOST_GOOGLE_APP_SIGNATURE";
	const string BAGIT_GOOGLE_LITE_ID = "YOUR_CHARTBOOST_GOOGLE_LITE_APP_ID";
	const string BAGIT_GOOGLE_LITE_SIG = "YOUR_CHARTBOOST_GOOGLE_LITE_APP_SIGNATURE";
	const string BAGIT_AMAZON_ID = "YOUR_CHARTBOOST_AMAZON_APP_ID";
	const string BAGIT_AMAZON_SIG = "YOUR_CHARTBOOST_AMAZON_APP_SIGNATURE";
	const string BAGIT_AMAZON_LITE_ID = "YOUR_CHARTBOOST_AMAZON_LITE_APP_ID";
	const string BAGIT_AMAZON_LITE_SIG = "YOUR_CHARTBOOST_AMAZON_LITE_APP_SIGNATURE";
#endregion
	
#region Data
	private int currentSessionLevelEndCount = 0;
	private int allTimeLevelEndCount = 0;
	private int adShowCount = 0;
	
	private string crossPromoCampaign = "OnStartUpCrossPromo";
	private string startupCampaign = "OnStartUpGame";
	private string levelCompleteCampaign = "OnLevelComplete";
	
	private Dictionary<string, bool> cacheState = new Dictionary<string, bool>();
	
	private bool isResumedFromChartBoost = false;
	
	
	private int levelEndsBeforeAds = 0;
	
	// Number of Levels to Pass before an ad is displayed.
	private int levelEndsBetweenAds = 4;
	
	// Number of ads to display before we display an 'upsell' to get ad free version
	private int showUpsellInterval = 10;

	private System.Action continueWithGame;
	
	private bool receivedCrossPromoResponse = false;
	private bool wasCrossPromoDisplayed = false;

	private GameObject chartboostGO;

	private JsonNetFile adTuningData;
#endregion

#region Monobehaviours	
	private void Awake() {
		cacheState.Add(crossPromoCampaign, false);
		cacheState.Add(startupCampaign, false);
		cacheState.Add(levelCompleteCampaign, false);

		Init();
	}
	
	private void Start() {
		allTimeLevelEndCount = Managers.Profile.Progress_Levels_Ended_Get();
		adShowCount = Managers.Profile.ChartboostAdsShown_Get();

		StartCoroutine(DisplayStartupInterstitial());
	}
	
	private void OnEnable() {
		if (BuildSettings.BuildAdvertising == HVBuildAdvertising.Chartboost) {
			ChartBoostAndroidManager.didCacheInterstitialEvent += OnCacheInterstitial;
			ChartBoostAndroidManager.didFailToLoadInterstitialEvent += OnFailToLoadInterstitial;
			ChartBoostAndroidManager.didShowInterstitialEvent += OnShowInterstitial;
			ChartBoostAndroidManager.didFinishInterstitialEvent += OnAndroidFinishInterstitial;
		}
	}
	
	private void OnDisable() {
		if (BuildSettings.BuildAdvertising == HVBuildAdvertising.Chartboost) {
			ChartBoostAndroidManager.didCacheInterstitialEvent -= OnCacheInterstitial;
			ChartBoostAndroidManager.didFailToLoadInterstitialEvent -= OnFailToLoadInterstitial;
			ChartBoostAndroidManager.didShowInterstitialEvent -= OnShowInterstitial;
			ChartBoostAndroidManager.didFinishInterstitialEvent -= OnAndroidFinishInterstitial;
		}
	}
	
	private void OnApplicationPause(bool suspended) {
		if (suspended) {
			ChartBoostAndroid.onStop();
			
			// Save our profile data
			Managers.Profile.ChartboostAdsShown_Set(adShowCount);
			Managers.Profile.Progress_Levels_Ended_Set(allTimeLevelEndCount);
		}
		else {
			Init();
		}
		
		if(!AllowAdvertisements()) {
			return;
		}
		
		if (!suspended) {
			if (!isResumedFromChartBoost) {
				DisplayInterstitial(startupCampaign, true);
			}
			else {
				isResumedFromChartBoost = false;
			}
			RecacheAll();
		}
	}

	private void OnApplicationQuit() {
		ChartBoostAndroid.onDestroy();

		Managers.Profile.ChartboostAdsShown_Set(adShowCount);
		Managers.Profile.Progress_Levels_Ended_Set(allTimeLevelEndCount);
	}


	private void OnLevelWasLoaded(int level) {
		RecacheAll();
	}

	public void OnCompletingGameLevel() {
	}

	/// <summary>
	/// Called after a level complete / game over, this will determine if an ad should be displayed
	/// </summary>
	/// <param name="callback">Callback to be called after ad display logic is resolved</param>
	public void OnLeavingGameLevel(System.Action callback) {
		UnityEngine.Debug.Log("Level ended");
		this.continueWithGame = callback;

		if(!AllowAdvertisements()) {
			ContinueWithGame();
			return;
		}

		allTimeLevelEndCount++;
		if (allTimeLevelEndCount > this.levelEndsBeforeAds) {
			// Check to see if we need to do an ad
			this.currentSessionLevelEndCount++;
			if (this.currentSessionLevelEndCount >= this.levelEndsBetweenAds) {
				UnityEngine.Debug.Log("Showing ad after " + this.currentSessionLevelEndCount);

				if (this.adShowCount >= this.showUpsellInterval) {
					GA.API.Design.NewEvent("TryShowAd:" + levelCompleteCampaign + ":UpsellInstead");
					PopupCatalog.Popup_AdFree();
					adShowCount = 0;
					ContinueWithGame();
				}
				else {
					GA.API.Design.NewEvent("TryShowAd:" + levelCompleteCampaign + ":Success");
					DisplayInterstitial(levelCompleteCampaign, false);
				}
			
			} else {
				GA.API.Design.NewEvent("TryShowAd:" + levelCompleteCampaign + ":TooFewLevels", this.currentSessionLevelEndCount);
				ContinueWithGame();
			}
		} else {
			// We have not encountered the minimum number of level ends yet, so do not ad vertize.
			GA.API.Design.NewEvent("TryShowAd:" + levelCompleteCampaign + ":TooFewInitialLevels", this.allTimeLevelEndCount);
			ContinueWithGame();
		}
	}
#endregion
	
#region ChartBoost Events
	private void OnCacheInterstitial(string location) {
		UnityEngine.Debug.Log("CHARTBOOST: OnCacheInterstitial: " + location);
		GA.API.Design.NewEvent("AdRequested:" + location +":Cached");
		if(cacheState.ContainsKey(location)) {
			cacheState[location] = true;
		}
	}
	
	private void OnAndroidFinishInterstitial(string reason) {
		if(reason == "close") {
			GA.API.Design.NewEvent("AdReact:Close");	
		}
		else if(reason == "click") {
			GA.API.Design.NewEvent("AdReact:Click");	
		}
	}
	
	// Not currently subscribed
	private void OnIOSClickInterstitial(string location) {
		GA.API.Design.NewEvent("AdReact:Click");
	}
	
	// Not currently subscribed
	private void OnIOSCloseInterstitial(string location) {
		GA.API.Design.NewEvent("AdReact:Close");
	}
	
	// Called on ad view
	private void OnShowInterstitial(string location) {
		UnityEngine.Debug.Log("CHARTBOOST: OnShowInterstitial: " + location);
		GA.API.Design.NewEvent("AdRequested:" + location + ":Show");
		if(cacheState.ContainsKey(location)) {
			cacheState[location] = false;
			CacheInterstitial(location);
		}

		if (IsCampaignLocation(location, crossPromoCampaign)) {
			receivedCrossPromoResponse = true;
			wasCrossPromoDisplayed = true;
		}
		if (IsCampaignLocation(location, levelCompleteCampaign)) {
			this.currentSessionLevelEndCount = 0;
		}
		
		adShowCount++;
		ContinueWithGame();
	}

	// Called if ad initiation fails
	private void OnFailToLoadInterstitial(string location) {
		UnityEngine.Debug.Log("CHARTBOOST: OnFailToLoadInterstitial: " + location);
		GA.API.Design.NewEvent("AdRequested:" + location + ":NoShow");
		if(cacheState.ContainsKey(location)) {
			cacheState[location] = false;
		}
		if (IsCampaignLocation(location, crossPromoCampaign)) {
			receivedCrossPromoResponse = true;
			wasCrossPromoDisplayed = false;
		}
		isResumedFromChartBoost = false;
		
		ContinueWithGame();
	}
#endregion
	
#region Methods
	/// <summary>
	/// Inits the chartboost sdk with custom account identifier as well as verifies
	/// and caches interstitial placements as needed.
	/// </summary>
	/// <returns><c>true</c>, if the SDK was inited, <c>false</c> otherwise.</returns>
	private bool Init() {
		
		if(!AllowAdvertisements() && !AllowCrossPromo()) {
			return false;
		}

		if(AllowAdvertisements()) {
			if(adTuningData == null) {
				adTuningData = new JsonNetFile("Ads", "bag_ads.txt");
				adTuningData.RequestStateUpdated += OnAdTuningDataUpdated;
			}
			else {
				adTuningData.ReloadFromServer();
			}
		}
		
		if(chartboostGO == null) {
			chartboostGO = new GameObject("ChartboostManager");
			chartboostGO.transform.parent = this.transform;
			chartboostGO.AddComponent<ChartBoostAndroidManager>();
		}
		
		string key = string.Empty;
		string signature = string.Empty;

		// Platform specific key selection
		if(BuildSettings.BuildTarget == HVBuildTarget.Android) {
			if(BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
				key = BAGIT_GOOGLE_LITE_ID;
				signature = BAGIT_GOOGLE_LITE_SIG;
			}
			else {
				key = BAGIT_GOOGLE_ID;
				signature = BAGIT_GOOGLE_SIG;
			}
		}
		else if(BuildSettings.BuildTarget == HVBuildTarget.Amazon) {
			if(BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
				key = BAGIT_AMAZON_LITE_ID;
				signature = BAGIT_AMAZON_LITE_SIG;
			}
			else {
				key = BAGIT_AMAZON_ID;
				signature = BAGIT_AMAZON_SIG;
			}
		}
		else if(BuildSettings.BuildTarget == HVBuildTarget.iOSUniversal) {
			if(BuildSettings.BuildLanguage == HVBuildLanguage.Chinese) {
				key = BAGIT_CHINA_ID;
				signature = BAGIT_CHINA_SIG;
			}
			else if(BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
				key = BAGIT_LITE_ID;
				signature = BAGIT_LITE_SIG;
			}
			else {
				key = BAGIT_IPAD_ID;
				signature = BAGIT_IPAD_SIG;
			}
		}
		else if(BuildSettings.BuildTarget == HVBuildTarget.iOSPhone) {
			key = BAGIT_IPHONE_ID;
			signature = BAGIT_IPHONE_SIG;
		}
		
		if(!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(signature)) {
			ChartBoostAndroid.init(key, signature);
			ChartBoostAndroid.onStart();
			
			RecacheAll();
			return true;
		}
		return false;
	}

	
	private System.Collections.IEnumerator DisplayStartupInterstitial() {
		yield return new WaitForSeconds(1.5f);				

		var displayedCrossPromo = false;

		// Display cross-promo whenever it is allowed
		if(AllowCrossPromo()) {
			receivedCrossPromoResponse = false;
			
			DisplayInterstitial(crossPromoCampaign, true);
			
			while(!receivedCrossPromoResponse) {
				yield return null;
			}
			
			displayedCrossPromo = wasCrossPromoDisplayed;
		}
		
		// Verify whether we should trigger a startup interstitial, can't be used during first boot
		if(!AllowAdvertisements()) {
			yield break;
		}
		
		if(!displayedCrossPromo && Managers.Profile.Analytics_BootCount() > 1) {
			DisplayInterstitial(startupCampaign, true);
		}
	}
	
	/// <summary>
	/// Displays an interstitial if it is enabled and cached
	/// </summary>
	/// <param name="location"></param>
	private void DisplayInterstitial(string location, bool forceTry) {
		if(!AllowInterstitial(location)) {
			ContinueWithGame();
			return;
		}
		
		isResumedFromChartBoost = true;
		ChartBoostAndroid.showInterstitial(location);
		CacheInterstitial(location);
	}
	
	/// <summary>
	/// Attempts to cache an interstitial at the specified location.
	/// </summary>
	/// <param name="location">Location.</param>
	private void CacheInterstitial(string location) {
		if(!AllowInterstitial(location)) {
			return;
		}
		
		if(BuildSettings.BuildAdvertising == HVBuildAdvertising.Chartboost) {
			ChartBoostAndroid.cacheInterstitial(location);
		}
	}

	private void ContinueWithGame() {
		if(this.continueWithGame != null) {
			this.continueWithGame();
			this.continueWithGame = null;
		}
	}

	/// <summary>
	/// Attempts to cache all currently enabled campaigns
	/// </summary>
	private void RecacheAll() {
		foreach(KeyValuePair<string, bool> campaign in cacheState) {
			if(!IsCached(campaign.Key) && AllowInterstitial(campaign.Key)) {
				CacheInterstitial(campaign.Key);
			}
		}
	}
	
	/// <summary>
	/// Determines whether the specified campaignLocation is cached.
	/// </summary>
	/// <returns><c>true</c> if is cached the specified campaignLocation; otherwise, <c>false</c>.</returns>
	/// <param name="campaignLocation">Campaign location.</param>
	private bool IsCached(string campaignLocation) {
		if(cacheState.ContainsKey(campaignLocation)) {
			return(cacheState[campaignLocation]);
		}
		return false;
	}

	/// <summary>
	/// Determines if a location is a particular campaign location
	/// </summary>
	/// <returns><c>true</c>, if campaign location was ised, <c>false</c> otherwise.</returns>
	/// <param name="location">Location.</param>
	/// <param name="campaign">Campaign.</param>
	private bool IsCampaignLocation(string location, string campaign) {
		if(string.Compare(location, campaign, true) == 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Determines whether this instance is interstitial allowed the specified location.
	/// </summary>
	/// <returns><c>true</c> if this instance is interstitial allowed the specified location; otherwise, <c>false</c>.</returns>
	/// <param name="location">Location.</param>
	private bool AllowInterstitial(string location) {
		if(IsCampaignLocation(location, crossPromoCampaign) && AllowCrossPromo()) {
			return true;
		}
		if(AllowAdvertisements()) {
			return true;
		}
		return false;
	}

	private bool AllowCrossPromo() {
		if (BuildSettings.BuildAdvertising != HVBuildAdvertising.Chartboost) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Checks whether we should be running advertisements.
	/// </summary>
	/// <returns><c>true</c>, if allowed, <c>false</c> otherwise.</returns>
	private bool AllowAdvertisements() {
		if (BuildSettings.BuildAdvertising != HVBuildAdvertising.Chartboost) {
			return false;
		}
		if (BuildSettings.BuildVariant != HVBuildVariant.Lite && BuildSettings.BuildVariant != HVBuildVariant.AdUnlock) { 
			return false;
		}
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite && Managers.Profile.IAP_GameUnlock_Unlocked_Get()) { 
			// Doesn't matter what platform this is, IAP_GameUnlock_Unlocked_Get only comes into play for the Lite version
			return false;
		}
		if (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock && Managers.Profile.IAP_AdFree_Get()) {
			return false;
		}

		return true;
	}
	
	private void OnAdTuningDataUpdated(JsonNetFile.RequestState requestState) {
		if(requestState == JsonNetFile.RequestState.SUCCEEDED) {
			this.levelEndsBeforeAds = this.adTuningData.GetIntValue("Level_Ends_Before_Ads");
			this.levelEndsBetweenAds = this.adTuningData.GetIntValue("Level_Ends_Between_Ads");
			this.showUpsellInterval = this.adTuningData.GetIntValue("Show_Upsell_Interval");
		}
	}
#endregion
}
