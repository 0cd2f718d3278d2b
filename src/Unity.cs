using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BagIt_Modes/Multi Bag Mode")] 
public class BAG_MultiBagMode : BAG_BaseMode
{
   public bool autobagAtEnd = true;
   public bool allowReprieve = false;
   public float reprieveTimeBonus = 0.0f;
   
   public float bagFullnessThreshold = 40.0f;   
   
   private BAG_Customer customer;
   protected bool waitingForFinalBag = false;
   private int totalUsedBags = 0;

	private BAG_BagButton bagButton;
	
   #region Overridden Hooks

	protected override void Initialize()
   	{	
		scoringRules = GetComponent<BAG_BaseScoringRules>();
		if (scoringRules == null)
		{
			scoringRules = gameObject.AddComponent<BAG_MultiBagScoringHooks>();
		}
		
		base.Initialize();
	}

	
	protected override void SetupEnvironment()
	{
		// Music
		AudioClip[] musicTrack = null;
		if (levelType == LevelType.PowerSurge)
		{
			musicTrack = new AudioClip[] { (AudioClip)ResourceManager.rampageBundle.RetrieveAsset("mus_rampage") };
			Managers.Audio.PlayMusicSequence("level." + shiftData.name, null, musicTrack, true, 0.5f, false);
		}
		else if (puzzleMode)
		{
			musicTrack = new AudioClip[] { (AudioClip)ResourceManager.puzzleBundle.RetrieveAsset("mus_puzzle") };
			Managers.Audio.PlayMusicSequence("level.puzzle", null, musicTrack, true, 0.5f, false);
		}
		else
		{
			musicTrack = new AudioClip[] 
			{ 
				(AudioClip)ResourceManager.standardBundle.RetrieveAsset("mus_standard1"),
				(AudioClip)ResourceManager.standardBundle.RetrieveAsset("mus_standard2") 
			};
			
			Managers.Audio.PlayMusicSequence("level.standard", null, musicTrack, true, 0.5f, false);
		}
		
    	base.SetupEnvironment();
	}
	
	protected override void Enabled()
	{
    	base.Enabled();
		
		EventManager.AddListener(OnGroceryBroken, EventKind.EventGroceryFellOffConveyor);
    	EventManager.AddListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.AddListener(OnFinalGrocerySettled, EventKind.EventFinalGrocerySettled);
	}

	protected override void Disabled()
	{
    	base.Disabled();
		
		EventManager.RemoveListener(OnGroceryBroken, EventKind.EventGroceryFellOffConveyor);
    	EventManager.RemoveListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.RemoveListener(OnFinalGrocerySettled, EventKind.EventFinalGrocerySettled);
	}
	
	protected override void SetupHUD()
	{
		base.SetupHUD();
		
		GameObject buttonGO =null;
		BAG_GoalBagCount goal = null;
		for(int i=0; i<endConditionGoals.Length; i++){
			if(endConditionGoals[i].GetType()==typeof(BAG_GoalBagCount)){
				goal = endConditionGoals[i] as BAG_GoalBagCount;
			}
		}
		if(goal!=null)
		{
			buttonGO = Instantiate(Settings.Gui.bagButtonParPrefab) as GameObject;
			bagButton = buttonGO.GetComponent<BAG_BagButton>();

			bagButton.SetPar(goal.maxNumBags);
			
		}
		else
		{
			buttonGO = Instantiate(Settings.Gui.bagButtonPrefab) as GameObject;
			bagButton = buttonGO.GetComponent<BAG_BagButton>();
		}
		
		buttonGO.transform.parent = BAG_HUD.instance.transform;
		Vector3 loc = buttonGO.transform.localPosition;
		loc.z = 0.5f;
		buttonGO.transform.localPosition = loc;
		buttonGO.SetActive(false);
	}
	
	protected override IEnumerator StartShift()
	{
		BAG_HUD.instance.Show();
		bagButton.gameObject.SetActive(true);
		bag.bagData.minimumFullnessPercent = bagFullnessThreshold;
		yield break;
	}
	
	protected override IEnumerator PlayShift()
	{
		if (customers.Length == 0)
		{
			Debug.LogError("No customers defined!  A customer is needed to act as a source of groceries.");
			yield break;
		}
		
		// START RECORDING OUR POWERSURGE ACHIEVEMENT IF WE HAVENT ALREADY GOT IT
		if (levelType == LevelType.PowerSurge)
		{
			if (!AchievementManager.instance.achPowerSurgeNoBreaks.IsAchieved())
			{
				AchievementManager.instance.achPowerSurgeNoBreaks.StartRecording();
			}
		}
		
		customer = customers[0];
		customer.BeginCustomer();
		gameplayState = GameplayState.PLACEMENT;
		
		while (customer.HasGroceries() && !shiftEnded)
		{
			if (conveyor.ReadyToSpawnGrocery())
			{
				conveyor.SpawnGrocery(customer.GetNextGroceryObject());
			}
			
			yield return null;
		}
		
		while (conveyor.HasGroceries() && !shiftEnded)
		{
			yield return null;
		}
		
		if (!shiftEnded)
		{
			waitingForFinalBag = true;

			if (!autobagAtEnd)
			{
				EventManager.FireEvent(new EventBase(EventKind.EventBagMinFull, bag.bagData.GetFullnessPercentage(grid.gridX, grid.gridY)));
			}
			while (!shiftEnded && waitingForFinalBag)
			{
				yield return null;
			}
		}
		
		customer.EndCustomer();
		totalUsedBags+= customer.customerData.bags.Count;

		finishedCustomers[0] = customer.customerData;
		shiftEnded = true;
		
		// REWARD OUR POWERSURGE ACHIEVEMENT
		if (levelType == LevelType.PowerSurge)
		{
			if (!AchievementManager.instance.achPowerSurgeNoBreaks.IsAchieved())
			{
				AchievementManager.instance.achPowerSurgeNoBreaks.StopRecording();
			}
		}
	}

	protected override IEnumerator EndShift()
	{
		BAG_HUD.instance.Hide();
		bagButton.gameObject.SetActive(false);
		conveyor.enabled = false;
		yield break;
	}
	
	#endregion
	
	#region Overridden Event Responders
	
	
	void OnGroceryBroken(EventBase evt)
	{
		if (levelType == LevelType.PowerSurge)
		{
			AchievementManager.instance.achPowerSurgeNoBreaks.ResetRecording();
		}
	}

	
	#region Overridden Timers
	
	void OnFinalGrocerySettled(EventBase evt)
	{
		
		if (autobagAtEnd && !shiftEnded)
		{
			bagButton.DisableButton();
			StartCoroutine(FinishCurrentBag());
		}
	}
	
	
	#endregion

	#region Overriden Goals
	protected override void OnBagFinished(EventBase evt)
	{
		base.OnBagFinished(evt);
		
		if (levelType == LevelType.UltimateBagger || levelType == LevelType.PowerSurge)
		{
			Managers.Grouping.ResetAllGroupings();
		}
		
		if (waitingForFinalBag)
		{
			shiftEnded = true;
		}
		
		if (!ReachedShiftEnd())
		{
			gameplayState = GameplayState.PLACEMENT;
		}
	}
	#endregion
	

	protected override  IEnumerator EndConditionMet(BAG_Goal endCondition)
	{
		if( endCondition.gameplayResult == GameplayResult.EndShift_Immediate
		    && endCondition is BAG_GoalTimeLimit)
		{
			levelFailType = LevelFailType.Time;
		}
		else if (endCondition.gameplayResult == GameplayResult.EndShift_Immediate
		    && endCondition is BAG_GoalDontBreakGrocery)
		{
			levelFailType = LevelFailType.Strikes;
		}
		
		if (shiftEnded)
		{
			yield break;
		}

		switch(endCondition.gameplayResult)
		{

		case GameplayResult.Autobag:
		{
			StartCoroutine(FinishCurrentBag());
			break;	
		}
		case GameplayResult.Autobag_And_EndShift:
		{
			yield return StartCoroutine(FinishCurrentBag());
			if(!CheckReprieve())
			{
				shiftEnded = true;
			}
			else
			{
				bagButton.DisableButton();
			}
			break;
		}
		case GameplayResult.EndShift_Immediate:
		{
			if (bag != null && gameplayState == GameplayState.PLACEMENT)
			{
				EventManager.FireEvent(new EventBase(EventKind.EventBagFinished, bag.bagData));
			}
			Managers.GroceryDrag.StopDragging();
			shiftEnded = true;
			break;
		}
	
		
		}
		
		yield return null;
	}
	
	bool CheckReprieve(){
		bool applied = false;
		if(levelType == LevelType.PowerSurge && allowReprieve )
		{
			BAG_GoalTimeLimit goalTimeLimit = FindObjectOfType(typeof(BAG_GoalTimeLimit)) as BAG_GoalTimeLimit;
			
			if(goalTimeLimit != null && goalTimeLimit.GetTime()>0)
			{
				string text = LanguageManager.String_TryGetValue("Level.4.EndlessRampage.Reprieve");
				if(reprieveTimeBonus>0)
				{
					scoringRules.ApplyTimeBonus((float)reprieveTimeBonus,false);
					text += "\n+"+reprieveTimeBonus+LanguageManager.String_TryGetValue("GamePlay.Scoring.Sec")+"!";
				}
				scoringRules.ShowBagVFX(0,text,0.4f);
				goalTimeLimit.inUse = true;
				applied = true;
			}
		}
		return applied;
	}
	
	public override void NewBag()
	{
		base.NewBag();
		bag.bagData.minimumFullnessPercent = bagFullnessThreshold;
	}
	
	
	public override bool ReachedShiftEnd()
	{
		if (shiftEnded) return true;
		
		if (IsShiftFailed())
		{
			return true;
		}
		
		if (customer != null && conveyor != null && !customer.HasGroceries() && !conveyor.HasGroceries())
		{
			return true;
		}
		return false;
	}
	
	public override bool ShouldSpawnNewBag()
	{
		if (shiftEnded)
		{
			return false;
		}
		return true;
	}
	#endregion
}

[AddComponentMenu("BagIt_Modes/Rampage Mode")] 
public class BAG_RampageMode : BAG_BaseMode
{
	public bool allowReprieve = false;
	public float reprieveTimeBonus = 0.0f;

	private BAG_Customer customer;
   #region Overridden Hooks

	protected override void Initialize()
   	{	
		scoringRules = GetComponent<BAG_BaseScoringRules>();
		if (scoringRules == null)
		{
			scoringRules = gameObject.AddComponent<BAG_RampageScoringHooks>();
		}
		
		base.Initialize();
	}

	protected override void Enabled()
	{
    	base.Enabled();
	}
	
	
	protected override void Disabled()
	{
    	base.Disabled();
	}


	protected override void SetupEnvironment()
	{
		base.SetupEnvironment();
		// Music
		AudioClip[] musicTrack = new AudioClip[] { (AudioClip)ResourceManager.rampageBundle.RetrieveAsset("mus_rampage") };
		Managers.Audio.PlayMusicSequence("level.rampage", null, musicTrack, true, 0.5f, false);
		
		foreach (Transform child in backgroundGO.transform)
		{
			SpriteRoot cachedSpriteRoot = child.GetComponent<SpriteRoot>();
			if (cachedSpriteRoot != null)
			{	
				cachedSpriteRoot.SetColor(Color.red);
			}
		}
	}
	
	protected override IEnumerator StartShift()
	{
		BAG_HUD.instance.Show();
		yield return null;
	}
	
	protected override IEnumerator PlayShift()
	{
		customer = customers[0];
		if (customer == null)
		{
			Debug.LogError("No customers defined!  A customer is needed.");
			yield break;
		}
		
		customer.BeginCustomer();
		gameplayState = GameplayState.PLACEMENT;
		
		while (!shiftEnded)
		{
			if (customer.HasGroceries() && conveyor.ReadyToSpawnGrocery())
			{
				conveyor.SpawnGrocery(customer.GetNextGroceryObject());
			}
			if (bag == null || (bag.bagData.groceries.Count == 0 && !customer.HasGroceries() && !conveyor.HasGroceries()))
			{
				shiftEnded = true;
			}
			yield return null;
		}	
		customer.EndCustomer();

		finishedCustomers[currentCustomerIndex] = customer.customerData;
	}

	protected override IEnumerator EndShift()
	{
		BAG_HUD.instance.Hide();
		yield return null;
	}


	protected override  IEnumerator EndConditionMet(BAG_Goal endCondition)
	{
		if (endCondition.gameplayResult == GameplayResult.EndShift_Immediate
		    && endCondition is BAG_GoalTimeLimit)
		{
			levelFailType = LevelFailType.Time;
		}
		else if (endCondition.gameplayResult == GameplayResult.EndShift_Immediate
		    && endCondition is BAG_GoalDontBreakGrocery)
		{
			levelFailType = LevelFailType.Strikes;
		}
		
		if (shiftEnded)
		{
			yield break;
		}
		
		switch(endCondition.gameplayResult)
		{
		case GameplayResult.Autobag:
		{
			StartCoroutine(FinishCurrentBag());
			break;	
		}
		case GameplayResult.Autobag_And_EndShift:
		{
			yield return StartCoroutine(FinishCurrentBag());
			if(!CheckReprieve(true))
			{
				shiftEnded = true;
			}
			break;
		}
		case GameplayResult.EndShift_Immediate:
		{
			if (bag != null && gameplayState == GameplayState.PLACEMENT)
			{
				EventManager.FireEvent(new EventBase(EventKind.EventBagFinished, bag.bagData));
			}
			Managers.GroceryDrag.StopDragging();
			shiftEnded = true;
			break;
		}
		}
		
		yield return null;
	}
	
	bool CheckReprieve(bool showVFX){
		bool applied = false;
		if(levelType == LevelType.EndlessRampage && allowReprieve)
		{
			BAG_GoalTimeLimit goalTimeLimit = FindObjectOfType(typeof(BAG_GoalTimeLimit)) as BAG_GoalTimeLimit;
			
			if(goalTimeLimit != null && goalTimeLimit.GetTime()>0)
			{
				if(showVFX){
					string text = LanguageManager.String_TryGetValue("Level.4.EndlessRampage.Reprieve");
					if(reprieveTimeBonus>0)
					{
						scoringRules.ApplyTimeBonus((float)reprieveTimeBonus,false);
						text += "\n+"+reprieveTimeBonus+LanguageManager.String_TryGetValue("GamePlay.Scoring.Sec")+"!";
					}
					scoringRules.ShowBagVFX(0,text,0.4f);
				}
				goalTimeLimit.inUse = true;
				applied=true;
			}
		}
		return applied;
	}
	
	#region Level-Specific Functions
	public override bool ShouldSpawnNewBag()
	{
		if (CheckReprieve(false))
		{
			gameplayState = GameplayState.PLACEMENT;
			return true;
		}
		return false;

	}
	
	private void EnterPlacementMode()
	{
		gameplayState = GameplayState.PLACEMENT;
	}
	#endregion
	
   #endregion
}

[AddComponentMenu("BagIt_Modes/Single Bag Mode")] 
public class BAG_SingleBagMode : BAG_BaseMode
{
   private BAG_Customer customer;

   public bool autobagAtEnd = true;

   #region Overridden Hooks

	protected override void Initialize()
   	{	
		scoringRules = GetComponent<BAG_BaseScoringRules>();
		if (scoringRules == null)
		{
			scoringRules = gameObject.AddComponent<BAG_SingleBagScoringHooks>();
		}
		
		base.Initialize();
	}
	
 	protected override void SetupEnvironment()
	{
		// Music
		AudioClip[] musicTrack = null;
		if (puzzleMode)
		{
			musicTrack = new AudioClip[] { (AudioClip)ResourceManager.puzzleBundle.RetrieveAsset("mus_puzzle") };
			Managers.Audio.PlayMusicSequence("level.puzzle", null, musicTrack, true, 0.5f, false);
		}
		else
		{
			musicTrack = new AudioClip[] 
			{ 
				(AudioClip)ResourceManager.standardBundle.RetrieveAsset("mus_standard1"),
				(AudioClip)ResourceManager.standardBundle.RetrieveAsset("mus_standard2") 
			};
			
			Managers.Audio.PlayMusicSequence("level.standard", null, musicTrack, true, 0.5f, false);
		}
		
    	base.SetupEnvironment();
	}
    
	protected override void Enabled()
	{
    	base.Enabled();
		
    	EventManager.AddListener(OnFinalGrocerySettled, EventKind.EventFinalGrocerySettled);
	}
	
	
	protected override void Disabled()
	{
    	base.Disabled();
	
    	EventManager.RemoveListener(OnFinalGrocerySettled, EventKind.EventFinalGrocerySettled);
	}
	
	#region Overridden Timers
	
	protected override IEnumerator StartShift()
	{
	  BAG_HUD.instance.Show();
	  
	  yield return null;
	}
	

	protected override IEnumerator PlayShift()
	{
		customer = customers[0];
		if (customer == null)
		{
			Debug.LogError("No customers defined!  A customer is needed to act as a source of groceries.");
			yield break;
		}
		
		customer.BeginCustomer();
		gameplayState = GameplayState.PLACEMENT;
		
		while (!shiftEnded)
		{
			if (customer.HasGroceries() && conveyor.ReadyToSpawnGrocery())
			{
				conveyor.SpawnGrocery(customer.GetNextGroceryObject());
			}
			yield return null;
		}	
		customer.EndCustomer();
			
		finishedCustomers[currentCustomerIndex] = customer.customerData;
	}

	protected override IEnumerator EndShift()
	{
		BAG_HUD.instance.Hide();
		yield return null;
	}
	
	public void OnFinalGrocerySettled(EventBase evt)
	{
		if (autobagAtEnd && !shiftEnded)
		{
			StartCoroutine(FinishCurrentBag());
		}
	}
	#endregion
	
	#region Overridden Scoring
	protected override void OnBagFinished(EventBase evt)
	{
		base.OnBagFinished(evt);
		
		shiftEnded = true;
	}
	#endregion
	

	#endregion

	#region implemented abstract members of BAG_BaseMode
	public override bool ReachedShiftEnd ()
	{
		if (shiftEnded) return true;
		
		if (!customer.HasGroceries() && !conveyor.HasGroceries())
		{
			return true;
		}
		return false;
	}
	
	public override bool ShouldSpawnNewBag ()
	{
		return false;
	}
	#endregion
}
/// <summary>
/// Money/Currency manager
/// </summary>
public class MoneyManager
{
    /// <summary>
    /// Event delegate called when a product is attempted to be purchased
    /// First param is product, second is success/fail
    /// </summary>
    public static Action<IAPProduct, bool> ProductPurchaseAttempted = delegate {};

    private const int IAP_POPUP_INTERVAL = 30 * 60; // 30 minutes
    private const string TIER1_KEY = "Coins_Purchase_Tier1";
    private const string TIER2_KEY = "Coins_Purchase_Tier2";
    private const string TIER3_KEY = "Coins_Purchase_Tier3";
    private const string TIER4_KEY = "Coins_Purchase_Tier4";

    private static Dictionary<IAPProduct, float> defaultPrices =
        new Dictionary<IAPProduct, float>()
    {
        { IAPProduct.AdFree, 1.99f }, 
        { IAPProduct.GameUnlock, 1.99f }, 
        { IAPProduct.Rampage, 0.99f },
        { IAPProduct.Puzzle, 0.99f },
        { IAPProduct.Frankenfizzy, 0.99f },
        { IAPProduct.BalancedBreakfast, 0.99f },
        { IAPProduct.FoodFight, 0.99f },
        { IAPProduct.UltimateBagger, 0.99f },
        { IAPProduct.EndlessRampage, 0.99f },
        { IAPProduct.PowerSurge, 0.99f },
        { IAPProduct.CurrencyDoubler, 2.99f },
        { IAPProduct.CurrencyTier1, 0.99f },
        { IAPProduct.CurrencyTier2, 4.99f },
        { IAPProduct.CurrencyTier3, 9.99f },
        { IAPProduct.CurrencyTier4, 24.99f }
    };

    private static Action<IAPProduct, bool> ProductPurchased;
    private static IMoneyManager moneyManager = null;
    private static float iapPopupTimer = 0;
    private static DateTime prevTime;


    #region  MoneyManager Controls

    /// <summary>
    /// Initialize money system for current platform
    /// </summary>
    public static void Init()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            moneyManager = new MoneyManagerStoreKit();
        }
        else if(BuildSettings.BuildTarget == HVBuildTarget.Android ||
				BuildSettings.BuildTarget == HVBuildTarget.SamsungAndroid)
        {
            // for deploying Google version
            moneyManager = new MoneyManagerGoogle();
        }
        else if (BuildSettings.BuildTarget == HVBuildTarget.Amazon)
        {
            // for deploying Amazon version
            moneyManager = new MoneyManagerAmazon();
        }
        else if(BuildSettings.BuildTarget == HVBuildTarget.SkyNet || 
				BuildSettings.BuildTarget == HVBuildTarget.ChinaMobile)
        {
            moneyManager = new MoneyManagerSkyNet();
        }

        if (moneyManager != null)
        {
            moneyManager.PurchaseSucceeded += OnPurchaseSucceeded;
            moneyManager.PurchaseFailed += OnPurchaseFailed;
            moneyManager.PurchasesRestoreSucceeded += OnPurchasesRestoredSucceeded;
            moneyManager.PurchasesRestoreFailed += OnPurchasesRestoredFailed;
			
            moneyManager.Init();
        }

        prevTime = DateTime.Now;
    }

    /// <summary>
    /// Clean up money manager
    /// </summary>
    public static void Dispose()
    {
        moneyManager.PurchaseSucceeded -= OnPurchaseSucceeded;
        moneyManager.PurchaseFailed -= OnPurchaseFailed;
        moneyManager.PurchasesRestoreSucceeded -= OnPurchasesRestoredSucceeded;
        moneyManager.PurchasesRestoreFailed -= OnPurchasesRestoredFailed;

        moneyManager.Dispose();
        moneyManager = null;
    }


    /// <summary>
    /// Attempt to purchase an IAP product
    /// </summary>
    public static void Purchase(IAPProduct pProduct, Action<IAPProduct, bool> pCallback)
    {
        ProductPurchased = pCallback;
		
        Managers.Gui.ShowProcessing();

        if(moneyManager != null)
        {
            moneyManager.Purchase(pProduct);
        }
        else 
        {
            OnPurchaseFailed( pProduct );
        }
    }
    
    /// <summary>
    /// Ask money system to restore previously purchased IAP products
    /// </summary>
    public static void RestorePurchases()
    {
        Managers.Gui.ShowProcessing();

        if(moneyManager != null)
        {
            moneyManager.RestorePurchases();
        }
        else
        {
            OnPurchasesRestoredFailed();
        }
    }


    public static float GetPrice(IAPProduct product)
    {
        float price = 0;
        if (defaultPrices.ContainsKey(product))
            price = defaultPrices[product];

        return price;
    }

    #endregion


    #region Purchase Event Callbacks

    private static void UnlockPurchaseContent(IAPProduct pProduct)
    {
        int coins;
        switch (pProduct)
        {
            case IAPProduct.GameUnlock:
                RefreshGameUnlockState();
                break;
            case IAPProduct.AdFree:
                SetAdFree();
                break;
            case IAPProduct.Rampage:
                UnlockPurchasedPack((int)LevelPackList.ICEBREAKER);
                break;
            case IAPProduct.Puzzle:
                UnlockPurchasedPack((int)LevelPackList.BAG_SMARTER);
                break;
            case IAPProduct.Frankenfizzy:
                UnlockPurchasedPack((int)LevelPackList.MILLENNIUM_MARKET);
                break;
            case IAPProduct.UltimateBagger:
                UnlockPurchasedPack((int)LevelPackList.ADVANCED_DEGREES);
                break;
            case IAPProduct.EndlessRampage:
                UnlockPurchasedPack((int)LevelPackList.RAMPAGE_REVENGE);
                break;
            case IAPProduct.PowerSurge:
                UnlockPurchasedPack((int)LevelPackList.BAG_OF_HOLDING);
                break;
            case IAPProduct.BalancedBreakfast:
                UnlockPurchasedPack((int)LevelPackList.BREAKFAST_OF_CHAMPIONS);
                break;
            case IAPProduct.FoodFight:
                UnlockPurchasedPack((int)LevelPackList.ARMAGEDDON);
                break;
            case IAPProduct.CurrencyDoubler:
                CurrencyManager.PurchaseDoubler();
                break;
            case IAPProduct.CurrencyTier1:
                coins = CurrencyManager.GetAmount(TIER1_KEY);
                CurrencyManager.Earn(coins, false);
                CurrencyManager.SaveCurrencyData();
                PopupCatalog.Popup_Upsell_Coins(coins);
                break;
            case IAPProduct.CurrencyTier2:
                coins = CurrencyManager.GetAmount(TIER2_KEY);
                CurrencyManager.Earn(coins, false);
                CurrencyManager.SaveCurrencyData();
                PopupCatalog.Popup_Upsell_Coins(coins);
                break;
            case IAPProduct.CurrencyTier3:
                coins = CurrencyManager.GetAmount(TIER3_KEY);
                CurrencyManager.Earn(coins, false);
                CurrencyManager.SaveCurrencyData();
                PopupCatalog.Popup_Upsell_Coins(coins);
                break;
            case IAPProduct.CurrencyTier4:
                coins = CurrencyManager.GetAmount(TIER4_KEY);
                CurrencyManager.Earn(coins, false);
                CurrencyManager.SaveCurrencyData();
                PopupCatalog.Popup_Upsell_Coins(coins);
                break;
        }

    }
    
    /// <summary>
    /// Fresh game unlock state from profile
    /// </summary>
    private static void RefreshGameUnlockState()
    {
        if (moneyManager != null)
        {
            if (moneyManager.GetPurchasedProducts().Contains(IAPProduct.GameUnlock))
            {
                AdvertManager.Dispose();
                SetAdFree();
                
                if (!Managers.Profile.IAP_GameUnlock_Unlocked_Get())
                {
                    Managers.Game.gameState = GameState.GAME_INIT;
                    Managers.Game.SetState(GameState.MAIN_MENU, true);
                    Managers.Game.__stateTransitionEnded = (fromState) => 
                        PopupCatalog.Popup_IAP_PurchaseConfirmed();
                }
                Managers.Profile.IAP_GameUnlock_Unlocked_Set(true);
            }
            else
            {
                Managers.Profile.IAP_GameUnlock_Unlocked_Set(false);
            }
        }
    }

    /// <summary>
    /// Set ad-free state in profile
    /// </summary>
    private static void SetAdFree()
    {
        if (!Managers.Profile.IAP_AdFree_Get())
        {
            PopupCatalog.Popup_AdFree_PurchaseConfirm();
        }
		
        Managers.Profile.IAP_AdFree_Set(true);
    }

    /// <summary>
    /// Unlock purchased product pack
    /// </summary>
    private static void UnlockPurchasedPack(int pPackId)
    {
        ShiftPack pLockedPack = null;
        for (int i = 0; i < Managers.Game.shiftPacks.Length; ++i)
        {
            if (Managers.Game.shiftPacks[i].id == pPackId)
            {
                pLockedPack = Managers.Game.shiftPacks[i];
                break;
            }
        }

        if (pLockedPack != null)
        {
            pLockedPack.SetUnlocked(true);
            for (int k = 0; k < pLockedPack.shifts.Count; ++k)
            {
                pLockedPack.shifts[k].SetUnlocked(true);
            }
        }
        RefreshUnlockedPackUI(pLockedPack);
    }


    /// <summary>
    /// Refresh current pack select / shift select screens
    /// </summary>
    private static void RefreshUnlockedPackUI(ShiftPack pUnlockedPack)
    {

        if (Managers.Game.gameState == GameState.PACK_SELECT)
        {
            Managers.Game.currentShiftPack = pUnlockedPack;
            Managers.Game.SetState(GameState.PACK_SELECT);
        }

        if (Managers.Game.gameState == GameState.SHIFT_SELECT && Managers.Game.currentShiftPack == pUnlockedPack)
        {
            Managers.Game.SetState(GameState.SHIFT_SELECT);
        }
    }

    /// <summary>
    /// Money system callback
    /// </summary>
    private static void OnPurchaseSucceeded(IAPProduct pProduct)
    {
        Managers.Gui.HideProcessing();

        UnlockPurchaseContent(pProduct);

        // Callback for single purchase
        if (ProductPurchased != null)
        {
            ProductPurchased(pProduct, true);
            ProductPurchased = null;
        }

        ProductPurchaseAttempted(pProduct, true);
    }

    /// <summary>
    /// Money system callback
    /// </summary>
    private static void OnPurchaseFailed(IAPProduct pProduct)
    {
        Managers.Gui.HideProcessing();

        PopupCatalog.Popup_Error_Purchase();

        // Callback for single purchase
        if (ProductPurchased != null)
        {
            ProductPurchased(pProduct, false);
            ProductPurchased = null;
        }

        ProductPurchaseAttempted(pProduct, false);
    }

    /// <summary>
    /// Money system callback
    /// </summary>
    private static void OnPurchasesRestoredSucceeded()
    {
        Managers.Gui.HideProcessing();
    }

    /// <summary>
    /// Money system callback
    /// </summary>
    private static void OnPurchasesRestoredFailed()
    {
        Managers.Gui.HideProcessing();
    }


    public static void OnLevelLoaded()
    {
        if (BuildSettings.BuildVariant == HVBuildVariant.GameUnlock && !Managers.Profile.IAP_GameUnlock_Unlocked_Get())
        {
            iapPopupTimer += Convert.ToSingle(DateTime.Now.Subtract(prevTime).TotalSeconds);
            prevTime = DateTime.Now;
            if (iapPopupTimer > IAP_POPUP_INTERVAL)
            {
                PopupCatalog.Popup_IAP_Upsell();
                iapPopupTimer = 0;
            }
        }
    }


    public static void OnAppSuspend()
    {
        iapPopupTimer += Convert.ToSingle(DateTime.Now.Subtract(prevTime).TotalSeconds);
        prevTime = DateTime.Now;

        Managers.Profile.IAP_PopupTimer_Set(iapPopupTimer);

        if (moneyManager != null)
        {
            moneyManager.OnAppSuspend();
        }
    }

    public static void OnAppResume()
    {
        iapPopupTimer = Managers.Profile.IAP_PopupTimer_Get();

        if (moneyManager != null)
        {
            moneyManager.OnAppResume();
        }
        
        if (BuildSettings.BuildTarget == HVBuildTarget.SkyNet ||
            BuildSettings.BuildTarget == HVBuildTarget.ChinaMobile)
        {
            if (!SkyNet.IsPlayerAuthenticated())
            {
                SkyNet.Init();
            }
        }
    }

    public static void OnAppQuit()
    {
        if (moneyManager != null)
        {
            moneyManager.OnAppQuit();
        }
    }

    #endregion

    #region Money System Event Callbacks

    public static void Event_LoggedOut()
    {
        Managers.Gui.HideProcessing();
    }

    #endregion
}
