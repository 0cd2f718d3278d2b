/*
 * Runs the upsell banner used in Lite and AdUnlock builds and starts the game-unlock and ad-free
 * purchases. The banner is loaded on first use and parked below the bottom of the main camera's
 * view. Banner_Show and Banner_Hide only set a start point, a target and a timer; Update, called
 * each frame from Managers, does the sliding. Once the player owns the game unlock or ad-free,
 * Show and Hide return at once. The two delegate methods are tap handlers that callers pass to
 * Banner_Show.
 */
using System;
using UnityEngine;

public class LiteManager
{
    public const float LITE_BANNER_SIZE = 2.2f;
    
    private static GameObject liteBanner = null;
    private static Vector3 liteBannerHidePos;
    private static Vector3 liteBannerShowPos;
    private static AnimatePosition liteBannerAnim;
    private static Vector3 liteBannerStartPos;
    private static Vector3 liteBannerTargetPos;
    private static float liteBannerAnimDuration;
    private static float liteBannerAnimTimer;
    private static DateTime prevTime;

    /// =======================================================================    
    /// 
    /// ============================INIT=======================================
    /// 
    /// =======================================================================
    public static void Init()
    {
        
    }   
    
    public static void Update()
    {
        // The frame delta comes from the wall clock rather than Unity's scaled time, so the slide
        // keeps running while timeScale is 0.
        float delta = (float)DateTime.Now.Subtract(prevTime).TotalSeconds;
        prevTime = DateTime.Now;
        
        if (liteBanner != null) {
            // The slide stops once the timer reaches the duration, and Lerp clamps t to 1, so the
            // last step lands exactly on target. Example: with a 0.5 s duration and 0.2 s frames,
            // t goes 0.4, 0.8, then 1.2, which is clamped to 1.
            if (liteBannerAnimTimer < liteBannerAnimDuration) {
                liteBannerAnimTimer += delta;
                liteBanner.transform.position = Vector3.Lerp(liteBannerStartPos, liteBannerTargetPos, liteBannerAnimTimer / liteBannerAnimDuration);
            }
        }
    }
    
    /// =======================================================================    
    /// 
    /// ============================PUBLIC=====================================
    /// 
    /// =======================================================================    
    public static void Banner_Show(bool immediate, EZInputDelegate oCallback)
    {
        if (Managers.Profile.IAP_GameUnlock_Unlocked_Get() || Managers.Profile.IAP_AdFree_Get()) {
            return;
        }
        
        if (liteBanner == null) {
            Banner_Init();
        }
        // Starting from the current position lets a Show issued halfway through a Hide turn around
        // from where the banner is.
        liteBannerStartPos = liteBanner.transform.position;
        liteBannerTargetPos = liteBannerShowPos;
        // The caller's handler replaces any earlier one, so the same banner can route taps to the
        // results or the pause handler.
        liteBanner.GetComponent<UIButton3D>().SetInputDelegate(oCallback);
        if (immediate) {
            // 0.01 s is less than any real frame, so an immediate move reaches its target on the
            // next Update.
            liteBannerAnimDuration = 0.01f;
        } else {
            liteBannerAnimDuration = 0.5f;
        }
        liteBannerAnimTimer = 0;
    }
    
    public static void Banner_Hide(bool immediate)
    {
        if (Managers.Profile.IAP_GameUnlock_Unlocked_Get() || Managers.Profile.IAP_AdFree_Get()) {
            return;
        }
        
        if (liteBanner == null) {
            Banner_Init();
        }
        liteBannerStartPos = liteBanner.transform.position;
        liteBannerTargetPos = liteBannerHidePos;
        // Clearing the delegate makes taps on the hidden banner do nothing.
        liteBanner.GetComponent<UIButton3D>().SetInputDelegate(null);
        if (immediate) {
            liteBannerAnimDuration = 0.01f;
        } else {
            liteBannerAnimDuration = 0.5f;
        }
        liteBannerAnimTimer = 0;
    }
    
    public static void LinkToPaidVersion()
    {
        // The three in-app-purchase targets buy GameUnlock and report to Playnomics only when the
        // callback confirms that product succeeded. The other listed targets open a store page or
        // link instead.
        switch(BuildSettings.BuildTarget) {
        case HVBuildTarget.iOSUniversal:
            MoneyManager.Purchase(IAPProduct.GameUnlock, delegate(IAPProduct product, bool success) {
                if (product == IAPProduct.GameUnlock && success) {
                    Managers.Playnomics.PurchasedGameUnlock();
                }
            });
            break;
        case HVBuildTarget.Android:
            MoneyManager.Purchase(IAPProduct.GameUnlock, delegate(IAPProduct product, bool success) {
                if (product == IAPProduct.GameUnlock && success) {
                    Managers.Playnomics.PurchasedGameUnlock();
                }
            });
            break;
        case HVBuildTarget.Amazon:
            MoneyManager.Purchase(IAPProduct.GameUnlock, delegate(IAPProduct product, bool success) {
                if (product == IAPProduct.GameUnlock && success) {
                    Managers.Playnomics.PurchasedGameUnlock();
                }
            });
            break;
        case HVBuildTarget.Nook:
            WWWManager.OpenNookStore();
            break;
        case HVBuildTarget.Fuhu:
            WWWManager.OpenFuhuStore();
            break;
        case HVBuildTarget.Incross:
            WWWManager.OpenURL("http://m.tstore.co.kr/userpoc/mp.jsp?pid=0000271647");
            break;
        default:
            Debug.Log("No lite link provided for target " + BuildSettings.BuildTarget);
            break;
        }
    }
    
    /// <summary>
    /// Runs only in AdUnlock builds for players not yet ad-free. The callback is invoked only on
    /// that path, with the purchase result, so callers get no callback otherwise.
    /// </summary>
    public static void LinkToAdFree(System.Action<bool> callback)
    {
        if (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
            if (!Managers.Profile.IAP_AdFree_Get()) {
                MoneyManager.Purchase(IAPProduct.AdFree, delegate(IAPProduct product, bool success) {
                    if (product == IAPProduct.AdFree && success) {
                        Managers.Playnomics.PurchasedAdFree();
                    }
                    callback(success);
                });
            }
        }
    }
    
    /// =======================================================================    
    /// 
    /// ============================PRIVATE====================================
    /// 
    /// =======================================================================
    private static void Banner_Init()
    {
        GameObject prefab = Resources.Load("Lite/Prefabs/ui_lite_banner") as GameObject;
        liteBanner = GameObject.Instantiate(prefab) as GameObject;

        // Viewport (0.5, 0) is the bottom centre of the main camera. The hidden spot is 4 units
        // lower, so the banner starts off screen.
        liteBannerShowPos = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0, 0));
        liteBannerShowPos.z = -16;
        liteBannerHidePos = liteBannerShowPos;
        liteBannerHidePos.y -= 4;
        liteBanner.transform.position = liteBannerHidePos;
    }
    
    public static void LiteBannerDelegate_Results(ref POINTER_INFO ptr)
    {
        // The Incross target skips analytics and always opens the lite upsell. Elsewhere the tap
        // is logged, then Lite builds get the upsell and every other variant gets the ad-free
        // popup.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            if (BuildSettings.BuildTarget == HVBuildTarget.Incross) {
                PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.BannerResults);
            } else {
                AnalyticsManager.Lite_Set(AnalyticsManager.AnalyticsLite.BannerResults);
                if (BuildSettings.BuildVariant == HVBuildVariant.Lite) {
                    PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.BannerResults);
                } else {
                    PopupCatalog.Popup_AdFree();
                }
            }
        }
    }
    
    public static void LiteBannerDelegate_Pause(ref POINTER_INFO ptr)
    {
        // Unlike the results handler, variants other than Lite and AdUnlock do nothing here after
        // logging.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
            if (BuildSettings.BuildTarget == HVBuildTarget.Incross) {
                PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.BannerPause);
            } else {
                AnalyticsManager.Lite_Set(AnalyticsManager.AnalyticsLite.BannerPause);
                if (BuildSettings.BuildVariant == HVBuildVariant.Lite) {
                    PopupCatalog.Popup_Lite_Upsell(AnalyticsManager.AnalyticsLite.BannerPause);
                } else if (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
                    PopupCatalog.Popup_AdFree();
                }
            }
        }
    }
}
