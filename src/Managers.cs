/*
 * Owns one persistent Managers object that builds every shared manager, keeps them across scene
 * loads and forwards Unity's lifecycle callbacks to the static subsystems. Each static getter
 * calls CreateManagers when its field is still null, so code can use Managers.X without a Managers
 * object placed in the scene. Initialize is the single setup path: the first instance claims the
 * static slot and builds its children in a fixed order, and any later instance destroys itself.
 * shuttingDown blocks rebuilding once quitting has begun, and forceQuit skips quit-time teardown.
 */
using System.Collections;
using UnityEngine;

public class Managers: MonoBehaviour
{
    /// <summary>
    /// Optional; when set, it is instantiated once during Initialize.
    /// </summary>
    public GameObject gaSystemTrackerPrefab;
    
    public static Managers instance = null;
    /// <summary>
    /// When set, Update calls Application.Quit every frame and skips DeviceManager.Update.
    /// </summary>
    public static bool triggerShutDown = false;
    
    private static GameManager gameManager;
    private static Profile profile;
    private static AudioManager audioManager;
    private static UIManager ezguiManager;
    private static GUIManager guiManager;
    private static BAG_GroceryDrag groceryDragManager;
    private static GroupingManager groupingManager;
    private static ChartBoostControl chartBoostManager;
    private static PlaynomicsManager playnomicsManager;
    private static PlayerIOManager playerioManager;
    private static GameObject cameraGO;
    /// <summary>
    /// Runs at most once: the resume path calls it and then clears it.
    /// </summary>
    private static System.Action appResumed;
    private static bool forceQuit = false;
    private static bool shuttingDown = false;
    
    /// =================================================================================
    /// 
    /// ===========================GET/SETTER============================================
    /// 
    /// =================================================================================
    public static GameManager Game
    {
        get
        {
            // Only the first Managers object initializes. So when a field is still null after
            // that, CreateManagers builds a duplicate that destroys itself, and the getter returns
            // null. All getters below follow this pattern.
            if (gameManager == null) {
                Managers.CreateManagers();
            }
            return gameManager;
        }
    }
    
    public static Profile Profile
    {
        get
        {
            if (profile == null) {
                Managers.CreateManagers();
            }
            return profile;
        }
    }
    
    public static AudioManager Audio
    {
        get
        {
            if (audioManager == null) {
                Managers.CreateManagers();
            }
            return audioManager;
        }
    }
    
    public static UIManager EZGUI
    {
        get
        {
            if (ezguiManager == null) {
                Managers.CreateManagers();
            }
            return ezguiManager;
        }
    }
    
    public static GUIManager Gui
    {
        get
        {
            if (guiManager == null) {
                Managers.CreateManagers();
            }
            return guiManager;
        }
    }
    
    public static BAG_GroceryDrag GroceryDrag
    {
        get
        {
            if (groceryDragManager == null) {
                Managers.CreateManagers();
            }
            return groceryDragManager;
        }
    }
    
    public static GroupingManager Grouping
    {
        get
        {
            if (groupingManager == null) {
                Managers.CreateManagers();
            }
            return groupingManager;
        }
    }
    
    public static ChartBoostControl ChartBoost
    {
        get
        {
            // chartBoostManager is set only in Chartboost builds, so in other builds this returns
            // null after that throwaway attempt.
            if (chartBoostManager == null) {
                Managers.CreateManagers();
            }
            return chartBoostManager;
        }
    }
    
    public static PlaynomicsManager Playnomics
    {
        get
        {
            if (playnomicsManager == null) {
                Managers.CreateManagers();
            }
            return playnomicsManager;
        }
    }
    
    public static PlayerIOManager PlayerIO
    {
        get
        {
            if (playerioManager == null) {
                Managers.CreateManagers();
            }
            return playerioManager;
        }
    }

    public static GameObject CameraGO
    {
        get
        {
            // This getter never builds anything, so it stays null until Initialize has run.
            return cameraGO;
        }
    }
    /// =================================================================================    
    /// 
    /// ===========================INIT==================================================
    /// 
    /// =================================================================================
    public static void CreateManagers()
    {
        
        // Blocks getters that run during quit teardown from building a fresh set of managers.
        if (shuttingDown) {
            return;
        }
        GameObject gameObj = new GameObject("Managers");
        // AddComponent runs Awake, which already calls Initialize. The explicit call then returns
        // at once because instance is already this object.
        Managers m = gameObj.AddComponent<Managers>();
        m.Initialize();
    }
    
    private void Awake()
    {
        Initialize();
    }
    
    private void Start()
    {
        if (BuildSettings.BuildAdvertising == HVBuildAdvertising.MobClix) {
            AdvertManager.Init();
        }
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
	        AdvertManager.adHeight = LiteManager.LITE_BANNER_SIZE;
		}        
    }

    private void OnLevelWasLoaded(int level)
    {
        // A duplicate that is waiting to be destroyed can still receive this callback, so only the
        // real instance acts.
        if (instance != this) {
            return;
        }
        // The new scene may bring its own tagged camera. Every tagged camera except the persistent
        // one is destroyed, and the kept camera is moved back to the prefab's position.
        GameObject[] cams = GameObject.FindGameObjectsWithTag("Cameras");
        for(int i = cams.Length - 1; i >= 0; i--) {
            if (cams[i] != cameraGO) {
                Destroy(cams[i]);
            }
        }
        cameraGO.transform.position = Settings.Gameplay.cameraPrefab.transform.position;

        BAG_FragilityTimer.UnpauseAllTimers();
        
        // The profile is saved on every scene load, before money and currency are told the level
        // loaded.
        Profile.Save();
        MoneyManager.OnLevelLoaded();
        CurrencyManager.Event_LevelLoaded();
    }
    
    private void OnApplicationPause(bool paused)
    {
        if (paused) {
            // Every subsystem handles the suspend before the profile is saved last.
            AnalyticsManager.Event_App_Suspend();
            WWWManager.Event_App_Suspend();
            AdvertManager.Event_App_Suspend();
            MoneyManager.OnAppSuspend();
            CurrencyManager.Event_App_Suspend();
            PopupManager.Event_App_Suspend();
            if (BuildSettings.BuildTarget == HVBuildTarget.iOSUniversal) {
                IddictionManager.Event_App_Suspend();
            }
            Profile.Save();
        } else {
            // app resume because this callback happens when the app starts up

            WWWManager.Event_App_Resume();
            AnalyticsManager.Event_App_Resume();
            AdvertManager.Event_App_Resume();
            MoneyManager.OnAppResume();
            FacebookControl.OnAppResume();
            CurrencyManager.Event_App_Resume();
            // The callback runs once and is then cleared; SetAppResumedCallback replaces any
            // callback still pending.
            if (appResumed != null) {
                appResumed();
                appResumed = null;
            }
        }
    }

    private void OnApplicationQuit()
    {
        if (!forceQuit)
        {
            // Set first so getter calls made during the teardown below cannot rebuild the
            // managers.
            shuttingDown = true;
            MoneyManager.OnAppQuit();
            CurrencyManager.Event_App_Quit();
            AnalyticsManager.Event_App_Quit();
            AdvertManager.Dispose();
            SocialGamingManager.Dispose();
            FacebookControl.Dispose();
            GameCenterControl.Dispose();
            SkyNetManager.Dispose();
            Profile.Save();
        }
    }
    
    private void Update()
    {
        
        if (triggerShutDown)
        {
            // Quit is requested again on every frame while the flag stays set.
            Application.Quit(); 
        }
        else
        {
            DeviceManager.Update();    
        }
        
        AnalyticsManager.Update();
        AdvertManager.Update();
        LanguageManager.Update();

		// The banner slides only in the variants that have one.
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
			LiteManager.Update();
		}
    }
    
    /// =================================================================================
    /// 
    /// ===========================PUBLIC================================================
    /// 
    /// =================================================================================
    public void Initialize()
    {
        // Awake and CreateManagers may both call this on the same object. The first guard makes
        // the second call a no-op, and the second guard removes duplicates.
        if (instance == this) {
            return;
        }
        
        if (instance != null) {
            GameObject.Destroy(this.gameObject);
            return;
        }
        
        instance = this;
        
        if(gaSystemTrackerPrefab != null) {
            Instantiate(gaSystemTrackerPrefab);
        }
        
        // Settings must be set up before any Settings.Gameplay prefab is read below.
        DataManager.Init();
        AnalyticsManager.Init();
        ResourceManager.Init();
        ResourceManager.commonBundle.Load();
        
        Settings settings = this.gameObject.AddComponent<Settings>();
        settings.Setup();
        
        GameObject audioManagerGo = new GameObject("AudioManager");
        audioManagerGo.transform.parent = this.gameObject.transform;
        audioManager = audioManagerGo.AddComponent<AudioManager>();

        // A camera already in the scene is reused; the prefab is spawned only when none is tagged.
        cameraGO = GameObject.FindGameObjectWithTag("Cameras");
        if (cameraGO == null) {
            cameraGO = Instantiate(Settings.Gameplay.cameraPrefab) as GameObject;
        }

        GameObject ezguiManagerGo = Instantiate(Settings.Gameplay.ezguiManagerPrefab) as GameObject;
        ezguiManagerGo.name = "EZGUIManager";
        ezguiManagerGo.transform.parent = this.gameObject.transform;
        ezguiManager = ezguiManagerGo.GetComponent<UIManager>();
        
        GameObject guiManagerGo = Instantiate(Settings.Gameplay.guiManagerPrefab) as GameObject;
        guiManagerGo.name = "GUIManager";
        guiManagerGo.transform.parent = this.gameObject.transform;
        guiManager = guiManagerGo.GetComponent<GUIManager>();
        
        GameObject dragManagerGo = Instantiate(Settings.Gameplay.dragManagerPrefab) as GameObject;
        dragManagerGo.name = "DragManager";
        dragManagerGo.transform.parent = this.gameObject.transform;
        groceryDragManager = dragManagerGo.GetComponent<BAG_GroceryDrag>();
        
        GameObject groupingManagerGo = Instantiate(Settings.Gameplay.groupingManagerPrefab) as GameObject;
        groupingManagerGo.name = "GroupingManager";
        groupingManagerGo.transform.parent = this.gameObject.transform;
        groupingManager = groupingManagerGo.GetComponent<GroupingManager>();

        GameObject gameManagerGo = new GameObject("GameManager");
        gameManagerGo.transform.parent = this.gameObject.transform;
        gameManager = gameManagerGo.AddComponent<GameManager>();

        GameObject playerioManagerGo = new GameObject("PlayerIOManager");
        playerioManagerGo.transform.parent = this.gameObject.transform;
        playerioManager = playerioManagerGo.AddComponent<PlayerIOManager>();
        
        // profile is assigned only after the earlier managers are built. Any Managers.Profile call
        // made during those steps would get null through the getter rule above.
        profile = new Profile("profile0");
        // A boot count of 0 marks the first boot, so the install time is recorded once.
        if (profile.Analytics_BootCount() == 0) {
            profile.Analytics_InstallTime_Set();
        }
        IddictionManager.Init();

		// Checked on every launch: in AdUnlock builds, owning the game unlock also grants ad-free.
		if (BuildSettings.BuildVariant == HVBuildVariant.AdUnlock && profile.IAP_GameUnlock_Unlocked_Get()) {
			UnityEngine.Debug.Log("Player is GameUnlock, so applying AdFree.");
			profile.IAP_AdFree_Set(true);
		}
        
        // Only Chartboost builds get this child, which is why the ChartBoost getter can return
        // null.
        if (BuildSettings.BuildAdvertising == HVBuildAdvertising.Chartboost) {
            GameObject chartBoostControlGo = new GameObject("ChartBoostControl");
            chartBoostControlGo.transform.parent = this.gameObject.transform;
            chartBoostManager = chartBoostControlGo.AddComponent<ChartBoostControl>();
        }
        
        // The camera and this object survive scene loads, and the child managers go with their
        // parent.
        DontDestroyOnLoad(cameraGO);
        DontDestroyOnLoad(this.gameObject);
        
		SkyNetManager.Init();
        WWWManager.Init();
        MoneyManager.Init();
        if (BuildSettings.BuildBlitz == HVBuildBlitz.Include) {
            FacebookControl.Init();
        }
        GameCenterControl.Init();
        SocialGamingManager.Init();
        LanguageManager.SetInitialLanguage();
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite || BuildSettings.BuildVariant == HVBuildVariant.AdUnlock) {
			LiteManager.Init();
		}
        if (BuildSettings.BuildBlitz == HVBuildBlitz.Include) {
            CurrencyManager.Init();
        }

        GameObject achievementManagerGo = Instantiate(Settings.Gameplay.achievementManager) as GameObject;
        achievementManagerGo.name = "AchievmentManager";
        achievementManagerGo.transform.parent = this.gameObject.transform;

        GameObject playnomicsManagerGo = new GameObject("playnomics");
        playnomicsManagerGo.transform.parent = this.gameObject.transform;
        playnomicsManager = playnomicsManagerGo.AddComponent<PlaynomicsManager>();
    }
    
    /// <summary>
    /// Setting forceQuit first makes OnApplicationQuit skip disposing subsystems and saving the
    /// profile.
    /// </summary>
    public static void ForceQuit()
    {
        forceQuit = true;
        Application.Quit();
    }
    
    public static void SetAppResumedCallback(System.Action callback)
    {
        appResumed = callback;
    }

    /// <summary>
    /// Runs the action after a delay in scaled time, so a timeScale of 0 holds it back.
    /// </summary>
    public void Invoke(float delay, System.Action toInvoke)
    {
        StartCoroutine(DoInvoke(delay, toInvoke));
    }

    public IEnumerator DoInvoke(float delay, System.Action toInvoke)
    {
        yield return new WaitForSeconds(delay);
        toInvoke();
    }

    /// <summary>
    /// timeScale is read only once, at the start. Example: a 1 s wait at timeScale 0 with 0.25 s
    /// real frames ends after about five frames, because the first pass subtracts almost nothing.
    /// If timeScale drops to 0 during a WaitForSeconds wait, that wait stalls.
    /// </summary>
    public IEnumerator WaitForRealSeconds(float seconds) {
        // if time is paused, we need to manually count up elapsed seconds.
        // otherwise, we can rely on WaitForSeconds.
        if (Time.timeScale <= 0.0f) {
            float currentTime = Time.realtimeSinceStartup;
            float lastTime = currentTime;
            float elapsed = currentTime - lastTime;
            while (seconds > 0.0f) {
                currentTime = Time.realtimeSinceStartup;
                elapsed = currentTime - lastTime;
                lastTime = currentTime;
                seconds -= elapsed;
                yield return null;
            }
        } else {
            yield return new WaitForSeconds(seconds);
        }
    }
}
