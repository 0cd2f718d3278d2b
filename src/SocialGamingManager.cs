/*
 * Picks one primary service at Init from the build settings and the device, then routes dashboard,
 * leaderboard and score calls to it: either the SkyNet calls or an OpenFeint facade. Every public
 * call first checks that social gaming is not disabled in the build. It does nothing, or returns
 * false, when no primary service matches. Leaderboard ids are held per service in arrays indexed
 * by the enum value of the primary platform, and may get a language suffix before use. On login,
 * the Game Center handlers here reset a retry count and hook achievement progress into the posting
 * methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialGamingManager
{
    /// <summary>
    /// Order matters: None, GameCenter, OpenFeint and SkyNet are 0 to 3 and pick the rows of the
    /// leaderboard id arrays below, so inserting or reordering members shifts every lookup.
    /// </summary>
    public enum SocialPlatform
    {
        None,
        GameCenter,
        OpenFeint,
        SkyNet,
        Facebook,
    }
	
	/// <summary>
	/// These are public static and not readonly, so they can be reassigned at run time;
	/// OpenFeint_Init_Do reads them when it calls Init.
	/// </summary>
	public static string OPENFEINT_NAME = "Bag It!";
	public static string OPENFEINT_KEY = "YOUR_OPENFEINT_KEY";
	public static string OPENFEINT_SECRET = "YOUR_OPENFEINT_SECRET";
	public static string OPENFEINT_ID = "YOUR_OPENFEINT_APP_ID";
	
	public static string OPENFEINT_LEADERBOARD_ULTIMATEBAGGER		= "1066487";
	public static string OPENFEINT_LEADERBOARD_ENDLESSRAMPAGE		= "1066497";
	public static string OPENFEINT_LEADERBOARD_POWERSURGE			= "1066507";
    
    public static string GAMECENTER_LEADERBOARD_ULTIMATEBAGGER = "BAGIT_ENDLESS_ULTIMATEBAGGER";
    public static string GAMECENTER_LEADERBOARD_ENDLESSRAMPAGE = "BAGIT_ENDLESS_ENDLESSRAMPAGE";
    public static string GAMECENTER_LEADERBOARD_POWERSURGE = "BAGIT_ENDLESS_POWERSURGE";
    
    public static string SKYNET_LEADERBOARD_ULTIMATEBAGGER = "BAGIT_ENDLESS_ULTIMATEBAGGER";
    public static string SKYNET_LEADERBOARD_ENDLESSRAMPAGE = "BAGIT_ENDLESS_ENDLESSRAMPAGE";
    public static string SKYNET_LEADERBOARD_POWERSURGE = "BAGIT_ENDLESS_POWERSURGE";
    
    /// <summary>
    /// One entry per platform in enum order; None gets an empty id.
    /// </summary>
    public static string[] LEADERBOARDS_MEDALS_IDS =
    {
        string.Empty,
        "BAGIT_MEDALS_TOTAL", // Game Center
        "1068327", // OpenFeint
        "BAGIT_MEDALS_TOTAL", // SkyNet
    };
    
    public static string[] LEADERBOARDS_STARS_IDS =
    {
        string.Empty,
        "BAGIT_STARS_TOTAL", // Game Center
        "1068317", // OpenFeint
        "BAGIT_STARS_TOTAL", // SkyNet
    };
    
    /// <summary>
    /// Rows follow the platform order, and columns follow pack ids 4, 5 and 6 as mapped in
    /// Leaderboards_LeaderboardIDFromPack.
    /// </summary>
    public static string[][] LEADERBOARDS_ENDLESS_IDS =
    {
        new string[] {string.Empty, string.Empty, string.Empty},
        new string[] {GAMECENTER_LEADERBOARD_ULTIMATEBAGGER, GAMECENTER_LEADERBOARD_ENDLESSRAMPAGE, GAMECENTER_LEADERBOARD_POWERSURGE},
        new string[] {OPENFEINT_LEADERBOARD_ULTIMATEBAGGER, OPENFEINT_LEADERBOARD_ENDLESSRAMPAGE, OPENFEINT_LEADERBOARD_POWERSURGE},
        new string[] {SKYNET_LEADERBOARD_ULTIMATEBAGGER, SKYNET_LEADERBOARD_ENDLESSRAMPAGE, SKYNET_LEADERBOARD_POWERSURGE},
    };
    
    /// <summary>
    /// Stays None unless Init finds an available service; Dispose sets it back to None.
    /// </summary>
    private static SocialPlatform primaryPlatform = SocialPlatform.None;
    public static SocialPlatform PrimaryPlatform
    {
        get { return primaryPlatform; }
    }

    /// <summary>
    /// Counts cancelled Game Center logins separately from GameCenterControl's counter, though both
    /// pass their value to the same profile setting.
    /// </summary>
    private static int authenticationAttempts = 0;
    /// <summary>
    /// Created only by Init when OpenFeint is chosen; every OpenFeint_ method dereferences it, so
    /// they rely on that having happened first.
    /// </summary>
    private static OpenFeintFacade openFeint = null;

	public static void Init()
	{
		// Only builds set to PlatformSpecific choose a service. SkyNet wins when both services are
		// available, and the OpenFeint facade is created once and reused across repeated Init
		// calls.
		if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.PlatformSpecific)
		    return;

        if (IsSocialPlatformAvailable(SocialPlatform.SkyNet))
        {
            primaryPlatform = SocialPlatform.SkyNet;
        }
        else if (IsSocialPlatformAvailable(SocialPlatform.OpenFeint))
        {
            primaryPlatform = SocialPlatform.OpenFeint;
		    if (openFeint == null)
            {
                openFeint = new OpenFeintFacade();
            }
		    OpenFeint_Init();
	    }
	}
	
	public static void Dispose() {
        // Only the OpenFeint facade is disposed; for other services this just resets the primary
        // platform.
        if (BuildSettings.BuildSocialGaming == HVBuildSocialGaming.PlatformSpecific)
        {
            if (primaryPlatform == SocialPlatform.OpenFeint)
            {
                openFeint.Dispose();
            }
        }

        primaryPlatform = SocialPlatform.None;
	}

    public static bool IsSocialPlatformAvailable(SocialPlatform platform)
    {
        bool isAvailable = false;
                
        // A disabled build reports false for every platform, even None. Otherwise None is always
        // available and Game Center never is. OpenFeint needs an Android device on a build target
        // other than SkyNet or ChinaMobile, SkyNet needs one of those two targets plus
        // SkyNet.IsEnabled(), and Facebook matches no case, so it is false.
        if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.Disabled)
        {
            switch (platform)
            {
                case SocialPlatform.None:
                    isAvailable = true;
                    break;
                    
                case SocialPlatform.GameCenter:
                    isAvailable = false;
                    break;

                case SocialPlatform.OpenFeint:
                    if (Application.platform == RuntimePlatform.Android &&
                        BuildSettings.BuildTarget != HVBuildTarget.SkyNet &&
                        BuildSettings.BuildTarget != HVBuildTarget.ChinaMobile)
                    {
                        isAvailable = true;
                    }
                    else
                    {
                        isAvailable = false;
                    }
                    break;
                    
                case SocialPlatform.SkyNet:
                    if (BuildSettings.BuildTarget == HVBuildTarget.SkyNet ||
                        BuildSettings.BuildTarget == HVBuildTarget.ChinaMobile)
                    {
                        isAvailable = SkyNet.IsEnabled();
                    }
                    else
                    {
                        isAvailable = false;
                    }
                    break;
            }
        }

        return isAvailable;
    }
    
    public static bool IsPlayerAuthenticated()
    {
        // OpenFeint counts as authenticated without asking the facade. SkyNet is asked only if it
        // is enabled, and every other case is false.
        if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.Disabled)
        {
            if (primaryPlatform == SocialPlatform.SkyNet)
            {
                if (SkyNet.IsEnabled())
                {
                    return SkyNet.IsPlayerAuthenticated();
                }
            }
            else if (primaryPlatform == SocialPlatform.OpenFeint)
            {
                return true;
            }
        }
        
        return false;
    }

    public static void TryAuthenticatePlayer()
    {
    }
    
    public static void AuthenticatePlayer()
    {
    }

    public static void Dashboard_Show()
    {
        if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.Disabled)
        {
            if (primaryPlatform == SocialPlatform.SkyNet)
            {
                SkyNet.ShowDashboard();
            }
            else if (primaryPlatform == SocialPlatform.OpenFeint)
            {
		        OpenFeint_ViewDashboard();
    		}            
        }
    }

    public static bool Leaderboards_Available()
    {
        // True whenever a service is chosen and the build is not disabled; no login is checked.
        if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.Disabled)
        {
            if (primaryPlatform == SocialPlatform.SkyNet)
            {
                return true;
            }
            else if (primaryPlatform == SocialPlatform.OpenFeint)
            {
                return true;
            }
        }

        return false;
    }
    
    public static void Leaderboards_ShowDefault()
    {
        // Only SkyNet has a default leaderboard view; with OpenFeint this does nothing.
        if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.Disabled)
        {
            if (primaryPlatform == SocialPlatform.SkyNet)
            {
                SkyNet.ShowLeaderboards();
            }
        }
    }

    public static void Leaderboards_Show(string leaderboardID)
    {
        if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.Disabled)
        {
            if (primaryPlatform == SocialPlatform.SkyNet)
            {
                SkyNet.ShowLeaderboard(leaderboardID);
            }
            else if (primaryPlatform == SocialPlatform.OpenFeint)
            {
		        OpenFeint_ShowLeaderboard(leaderboardID);
    		}
        }
    }
    
    public static void Leaderboards_ReportScore(string pLeaderboardID, float pScore)
    {
        // The score is cast to int, which drops the fraction toward zero: 1234.9 reports 1234 and
        // -2.7 reports -2. With no primary service nothing is sent.
        if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.Disabled)
        {
            if (primaryPlatform == SocialPlatform.SkyNet)
            {
                SkyNet.ReportScore((int)pScore, pLeaderboardID);
            }
            else if (primaryPlatform == SocialPlatform.OpenFeint)
            {
                OpenFeint_ReportScore((int)pScore, pLeaderboardID);
            }
        }
    }
    
	public static void Leaderboards_ReportScore_Medals(float pValue)
    {
        // The id comes from the current platform's row; with None it is the empty string, and the
        // report then goes nowhere because no branch matches.
        Leaderboards_ReportScore(Leaderboards_CustomizeID(LEADERBOARDS_MEDALS_IDS[(int)primaryPlatform]), pValue);
    }
    
    public static void Leaderboards_ReportScore_Stars(float pValue)
    {
        Leaderboards_ReportScore(Leaderboards_CustomizeID(LEADERBOARDS_STARS_IDS[(int)primaryPlatform]), pValue);
    }

    public static string Leaderboards_LeaderboardIDFromPack(ShiftPack pPack)
    {
        // Pack ids 4, 5 and 6 map to columns 0, 1 and 2 of the current platform's row, so pack 5
        // yields the second endless id. Pack 8 uses one fixed id on every platform. Any other
        // pack, a null pack or a disabled build gives the empty string, and only non-empty ids get
        // the language suffix.
        string leaderboardID = string.Empty;
        
        if (pPack == null)
        {
            return leaderboardID;
        }
        
        if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.Disabled)
        {
            int packID = pPack.id;

            switch (packID)
            {
                case (int)ShiftPackID.BiggestBagger: // Ultimate Bagger
                case (int)ShiftPackID.EndlessRampage:
                case (int)ShiftPackID.PowerSurge:
                    leaderboardID = LEADERBOARDS_ENDLESS_IDS[(int)primaryPlatform][packID - (int)ShiftPackID.BiggestBagger];
                    break;
                    
                case (int)ShiftPackID.Frenzy: // Pirate
                    leaderboardID = "BAGIT_BOOTY";
                    break;
            }

            if (leaderboardID != string.Empty)
            {
                leaderboardID = Leaderboards_CustomizeID(leaderboardID);
            }
        }
        
        return leaderboardID;
    }
    
    private static string Leaderboards_CustomizeID(string pLeaderboardID)
    {
        string customizedID = pLeaderboardID;
        
        // Only SkyNet builds in Chinese change the id, by appending "_CHI_ADS", so "ABC" becomes
        // "ABC_CHI_ADS"; every other case returns the id unchanged.
        if (primaryPlatform == SocialPlatform.SkyNet)
        {
            if (BuildSettings.BuildLanguage == HVBuildLanguage.Chinese)
            {
                customizedID = customizedID + "_CHI_ADS";
            }
        }
        else if (primaryPlatform == SocialPlatform.OpenFeint)
        {
            // Nothing yet
        }
        
        return customizedID;
    }
	
    public static bool Achievements_Available()
    {
        // Every branch returns false, so the achievement handlers below post nothing.
        if (BuildSettings.BuildSocialGaming != HVBuildSocialGaming.Disabled)
        {
            if (primaryPlatform == SocialPlatform.SkyNet)
            {
                return false;
            }
            else if (primaryPlatform == SocialPlatform.OpenFeint)
            {
                return false;
            }
        }
        
        return false;
    }
    
	public static void Achievements_Show()
    {
    }

    public static void Achievement_Post(string pAchievementId, float pCompletionPercent)
    {
    }

    private static bool Event_Achievement_Achieved(Achievement pAchievement)
    {
        bool isNewlyAchieved = false;

        // When achievements are available, posts the achievement as 100 percent complete under its
        // formatted key.
        if (Achievements_Available())
        {
            Achievement_Post(pAchievement.GetFormattedKey(), 100.0f);
        }

        return isNewlyAchieved;
    }

    private static void Event_Achievement_Changed(Achievement pAchievement)
    {
        // Achievements flagged socialGamingIgnoreCount are not posted while in progress; others
        // post their ratio.
        if (Achievements_Available() && !pAchievement.socialGamingIgnoreCount)
        {
            Achievement_Post(pAchievement.GetFormattedKey(), pAchievement.ratio);
        }
    }

    private static void GameCenter_Event_PlayerAuthenticated()
    {
        // Hook into achievements
        authenticationAttempts = 0;
        // Zeroes the retry count and points the achievement manager's two delegates at the
        // handlers above, so achievement events reach the posting methods from then on.
        Managers.Profile.Settings_SetGameCenterAttempts(authenticationAttempts);
        AchievementManager.instance.__achieved = Event_Achievement_Achieved;
        AchievementManager.instance.__changed = Event_Achievement_Changed;
    }
    
    private static void GameCenter_Event_PlayerFailedToAuthenticate(string error)
    {
        Util.Log("SocialGamingManager: Player failed to authenticate with error: " + error);

        // Counts only errors whose lowercased text contains "cancelled" and stops at 3; each
        // counted failure is logged and passed to the profile settings.
        if (authenticationAttempts < 3 && error.ToLower().Contains("cancelled"))
        {
            authenticationAttempts += 1;
                       
            Util.Log("Failed to authenticate " + authenticationAttempts + " times.");
            Managers.Profile.Settings_SetGameCenterAttempts(authenticationAttempts);
        }
    }
    
    private static void GameCenter_Event_PlayerLoggedOut()
    {
        Util.Log("SocialGamingManager: Player has logged out.");
    }
    
    private static void GameCenter_Event_AchievementsLoaded(List<GameCenterAchievement> gameCenterAchievementProgress)
    {
        Dictionary<string,float> achievements = AchievementManager.instance.GetProgressForGameCenter();
        foreach(KeyValuePair<string, float> pair in achievements) {
            if (pair.Value >= 100f) {
                bool isAlreadyAchieved = false;
                for (int i = 0; i < gameCenterAchievementProgress.Count; i++) {
                    if (string.Compare(gameCenterAchievementProgress[i].identifier, pair.Key) == 0 && gameCenterAchievementProgress[i].completed) {
                        isAlreadyAchieved = true;
                        break;
                    }
                }
            }
        }
    }

    
    // OPENFEINT
    public static void OpenFeint_Init()
    {
		// Skipped in the editor. Initialization runs only when no user is logged in and the facade
		// is not yet initialized, so this can be called before every use without initializing
		// twice.
		if (!Application.isEditor)
		{
			if (!openFeint.isUserLoggedIn())
            {
				if (!openFeint.isInitialized())
                {
                    OpenFeint_Init_Do();
                }
            }
        }
    }

    public static void OpenFeint_Init_Do()
    {
        // Passes the name, key, secret and app id fields along with a fixed 1; callers in this
        // class reach it only outside the editor.
        openFeint.Init(OPENFEINT_NAME, OPENFEINT_KEY, OPENFEINT_SECRET, OPENFEINT_ID, 1);  
    }

    public static void OpenFeint_ReportScore(int score, string leaderboard)
    {
        // Makes sure the facade is initialized, then submits only if a user is logged in;
        // otherwise the score is dropped, not queued.
        if (!Application.isEditor)
        {
            OpenFeint_Init();
            if (openFeint.isUserLoggedIn())
            {
                openFeint.SubmitScore(leaderboard, score);
            }
        }
    }

	public static void OpenFeint_ShowLeaderboard(string pLeaderboard)
    {
        // There are three cases. A logged-in user sees the dashboard at that leaderboard. An
        // uninitialized facade is only initialized and shows nothing on this call. An initialized
        // facade without a login opens the general dashboard.
        if (!Application.isEditor)
	    {
            if (openFeint.isUserLoggedIn())
            {
                openFeint.LaunchDashboardWithLeaderboardID(pLeaderboard);
            }
            else if (!openFeint.isInitialized())
            {
                OpenFeint_Init_Do();
            }
            else
            {
                openFeint.OpenDashboard();
            }
        }
    }
    
    public static void OpenFeint_ViewDashboard()
    {  
	    // Unlike showing a leaderboard, this opens the dashboard whether or not a user is logged
	    // in, after making sure initialization ran.
	    if (!Application.isEditor)
	    {
            OpenFeint_Init();
            openFeint.OpenDashboard();
        }
    }
}
