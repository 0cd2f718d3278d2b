/*
 * Routes in-app purchases through one store service chosen for the platform in Init, and turns
 * each successful purchase into unlocked packs, coins, ad removal or a full game unlock. Purchase
 * shows the processing indicator, keeps a one-shot callback and asks the store; the store's events
 * come back to OnPurchaseSucceeded or OnPurchaseFailed, which hide the indicator, apply the
 * content, call and clear the callback, then raise ProductPurchaseAttempted. When no store suits
 * the platform, purchases and restores fail at once. A play-time timer, saved across suspend and
 * resume, shows an upsell popup every 30 minutes in a GameUnlock build until the game is unlocked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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

    /// <summary>
    /// Seconds of play between upsell popups: 30 * 60 = 1800.
    /// </summary>
    private const int IAP_POPUP_INTERVAL = 30 * 60; // 30 minutes
    /// <summary>
    /// Keys passed to CurrencyManager.GetAmount to read how many coins each tier gives.
    /// </summary>
    private const string TIER1_KEY = "Coins_Purchase_Tier1";
    private const string TIER2_KEY = "Coins_Purchase_Tier2";
    private const string TIER3_KEY = "Coins_Purchase_Tier3";
    private const string TIER4_KEY = "Coins_Purchase_Tier4";

    /// <summary>
    /// Fixed prices by product; a product missing here, such as None, is priced 0 by GetPrice.
    /// </summary>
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

    /// <summary>
    /// Callback of the latest Purchase call only: a second Purchase before the first is answered
    /// replaces it, so only the later caller hears back.
    /// </summary>
    private static Action<IAPProduct, bool> ProductPurchased;
    private static IMoneyManager moneyManager = null;
    /// <summary>
    /// Seconds counted toward the next upsell popup; prevTime is when that count was last brought
    /// up to date.
    /// </summary>
    private static float iapPopupTimer = 0;
    private static DateTime prevTime;


    #region  MoneyManager Controls

    /// <summary>
    /// Initialize money system for current platform
    /// </summary>
    public static void Init()
    {
        // The iPhone player check comes first, so an iOS device uses StoreKit whatever the build
        // target; targets not listed below leave moneyManager null.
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

        // The handlers are attached before the store's Init, so any event the store raises during
        // Init already reaches them.
        if (moneyManager != null)
        {
            moneyManager.PurchaseSucceeded += OnPurchaseSucceeded;
            moneyManager.PurchaseFailed += OnPurchaseFailed;
            moneyManager.PurchasesRestoreSucceeded += OnPurchasesRestoredSucceeded;
            moneyManager.PurchasesRestoreFailed += OnPurchasesRestoredFailed;
			
            moneyManager.Init();
        }

        // Starts the wall-clock reference the upsell timer measures from.
        prevTime = DateTime.Now;
    }

    /// <summary>
    /// Clean up money manager
    /// </summary>
    public static void Dispose()
    {
        // Detaches exactly the four handlers Init attached, so a later Init does not attach them
        // twice.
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
		
        // The indicator stays up until a success or failure handler hides it.
        Managers.Gui.ShowProcessing();

        if(moneyManager != null)
        {
            moneyManager.Purchase(pProduct);
        }
        else 
        {
            // With no store the purchase fails at once: the error popup shows and the callback
            // gets false.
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


    /// <summary>
    /// For example CurrencyTier3 gives 9.99 and None gives 0.
    /// </summary>
    public static float GetPrice(IAPProduct product)
    {
        float price = 0;
        if (defaultPrices.ContainsKey(product))
            price = defaultPrices[product];

        return price;
    }

    #endregion


    #region Purchase Event Callbacks

    /// <summary>
    /// Maps each product to its content; the pack ids come from LevelPackList and do not follow the
    /// product names, e.g. Rampage opens ICEBREAKER (2). Coin tiers read their amount, add it, save
    /// the currency data and then show the coins popup. None matches no case and changes nothing.
    /// </summary>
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
        // GameUnlock is confirmed from the store's list of owned products, not from the event;
        // when no store exists nothing changes, and when the product is not owned the profile flag
        // is cleared.
        if (moneyManager != null)
        {
            if (moneyManager.GetPurchasedProducts().Contains(IAPProduct.GameUnlock))
            {
                AdvertManager.Dispose();
                SetAdFree();
                
                // The flag is read before it is set below, so the return to the main menu and the
                // confirmation popup happen only on the first unlock.
                if (!Managers.Profile.IAP_GameUnlock_Unlocked_Get())
                {
                    Managers.Game.gameState = GameState.GAME_INIT;
                    Managers.Game.SetState(GameState.MAIN_MENU, true);
                    // The confirmation popup waits until the move to the main menu has finished.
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
        // The confirmation popup shows only when the flag was not yet set, so a repeated unlock
        // does not show it again.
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
        // Looks the pack up by id; when no pack matches, nothing is unlocked but the UI refresh
        // still runs, with null.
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
            // The pack and each of its shifts are unlocked, so all of them open at once.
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

        // On pack select the screen is entered again with the unlocked pack current; on shift
        // select it is entered again only when that pack is the one shown.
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
        // Order: hide the indicator, apply the content, call and clear the one-shot callback, then
        // tell every listener of ProductPurchaseAttempted.
        Managers.Gui.HideProcessing();

        UnlockPurchaseContent(pProduct);

        // Callback for single purchase
        if (ProductPurchased != null)
        {
            ProductPurchased(pProduct, true);
            // Clearing it keeps the callback one-shot, so a later purchase from elsewhere cannot
            // reach it.
            ProductPurchased = null;
        }

        // ProductPurchaseAttempted starts as an empty delegate, so it can be raised with no null
        // check.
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
        // A restore only hides the indicator here; it unlocks no content itself.
        Managers.Gui.HideProcessing();
    }

    /// <summary>
    /// Money system callback
    /// </summary>
    private static void OnPurchasesRestoredFailed()
    {
        Managers.Gui.HideProcessing();
    }


    /// <summary>
    /// In a GameUnlock build not yet unlocked, each level load adds the wall time since prevTime.
    /// Example: 1790 s counted and a level loads 20 s later, giving 1810 &gt; 1800, so the upsell
    /// shows and the count restarts at 0.
    /// </summary>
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
        // Brings the timer up to date and saves it in the profile so that OnAppResume can read it
        // back.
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
        // prevTime is left at the suspend time, so the next update also counts the time spent
        // suspended.
        iapPopupTimer = Managers.Profile.IAP_PopupTimer_Get();

        if (moneyManager != null)
        {
            moneyManager.OnAppResume();
        }
        
        // SkyNet and ChinaMobile builds start SkyNet again on resume when the player is not signed
        // in.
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

    /// <summary>
    /// Hides the processing indicator after a logout.
    /// </summary>
    public static void Event_LoggedOut()
    {
        Managers.Gui.HideProcessing();
    }

    #endregion
}
