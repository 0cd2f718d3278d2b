/*
 * Holds one player's save data and exposes typed getters and setters over a single key-value
 * DataFile. The constructor picks the file: on Android it merges internal and external copies and
 * keeps a backup, and elsewhere it opens a text file named after the profile in the internal data
 * path. Either way it stores the profile name under "name". Shift progress is written per shift id
 * with suffix keys and rolls up into running star and medal counts. Totals for leaderboards and
 * popups are instead summed from the shift packs loaded in Managers.Game.
 */
using UnityEngine;
using System;

public class Profile
{
	/// <summary>
	/// Chooses which total the cant-progress popup checks and which icon it keeps visible.
	/// </summary>
	public enum CantProgressPopUpType : int
	{
		Medals,
		Stars
	}
	
	const string CANT_PROGRESS_TITLE = "Popup.CantProgress.Title";
	const string CANT_PROGRESS_MESSAGE = "Popup.CantProgress.Message";
	const string CANT_PROGRESS_CLOSE = "Popup.CantProgress.Button.Close";
	const string CANT_PROGRESS_OK = "Popup.CantProgress.Button.Okay";
	
    /// <summary>
    /// Suffixes appended to a pack number or shift id to form per-item keys; for example, pack 3
    /// gives "3_unlocked" and shift "a" gives "a_highScore".
    /// </summary>
    public const string unlocked = "_unlocked";
    public const string highScore = "_highScore";
    public const string stars = "_stars";
    public const string medal1 = "_medal1";
    public const string medal2 = "_medal2";
    public const string successfulPlaythroughs = "_successfulPlaythroughs";
    public const string failedPlaythroughs = "_failedPlaythroughs";

    /// <summary>
    /// Running totals kept by SaveShiftData, separate from the sums computed from the loaded shift
    /// packs.
    /// </summary>
    const string starCount = "starCount";
    const string medalCount = "medalCount";

    const string settingsAudio = "settingsAudio";
    const string settingsLanguage = "settingsLanguage";
    const string settingsGameCenterAttempts = "settingsGameCenterAttempts";
	const string activeLeaderboardType="activeLeaderboardType";
		
	const string ANALYTICS_BOOTCOUNT="analyticsBootCount";
	const string ANALYTICS_LAUNCHCOUNT="analyticsLaunchCount";
	const string ANALYTICS_INSTALLTIME="analyticsInstallTime";
	const string ANALYTICS_TOTALTIME="analyticsTotalTime";
		
	const string RATING_STATE="ratingState";
	const string RATING_TIME="ratingTime";
	const string RATING_LAUNCHCOUNT="ratingLaunchCount";
	const string RATING_SHOWCOUNT="ratingShowCount";
	const string RATING_VERSION="ratingVersion";
	const string RATING_QUEUED="ratingQueued";
		
	public const string IAP_GAMEUNLOCK_UNLOCKED="iapu";
	const string IAP_SAWTRIALPOPUP1="sawtrialpopup1";
	const string IAP_SAWTRIALPOPUP2="sawtrialpopup2";
	const string IAP_SAWTRIALPOPUP3="sawtrialpopup3";
	const string IAP_POPUPTIMER="iapPopupTimer";
	const string IAP_ADFREE="nodon";
	
	const string LITE_SAWGAMECOMPLETEDPOPUP="sawgamecompletedpopup";
		
	const string IDDICTION_TIME="iddictionTime";
	const string IDDICTION_GOTFORFREE="iddictionGotForFree";
	const string IDDICTION_TIME_YEAR="iddictionTimeYear";
	const string IDDICTION_TIME_MONTH="iddictionTimeMonth";
	const string IDDICTION_TIME_DAY="iddictionTimeDay";
	const string IDDICTION_TIME_HOUR="iddictionTimeHour";
	const string IDDICTION_TIME_MINUTE="iddictionTimeMin";
	const string IDDICTION_TIME_SECOND="iddictionTimeSecond";
	
	const string TUTORIAL_COINS_SEEN="sawCoinsTutorial";
	
	const string FRENZY_PROMO_SEEN="sawFrenzyPromo";
	
	const string FB_HIGH_SCORE="fbHighScore";
	const string FB_RANK="fbRank";
	const string FB_ACTIVE_PLAYERS="fbActivePlayers";
	const string FB_INITIAL_FLAG="fbInitialFlag";
	
	const string CB_ADS_SHOWN="cbAdsShown";
	
	const string PROGRESS_LEVELS_ENDED = "gameLevelsEnded";
	
	const string ACHIEVEMENT_PROGRESS = "achievement_";
	
    /// <summary>
    /// The single backing store that every getter and setter below reads or writes. Save and Erase
    /// call Flush on it.
    /// </summary>
    DataFile saveData;

    public Profile(string profileName)
    {
		String dataLocation;
		
        if (Application.platform == RuntimePlatform.Android)
		{	
			/*	Android:
				Internal phone data and external phone data are merged.
				Phones that run 4.0+ save data to a sandbox inside the apk. If the user 
				clears app data it removes the internal storage. In order to maintain customer save data
				for these devices we need to merge this with profiles
				on the external storage.  Files with the same will be overwritten by external 
				data.  External data transfers back to internal data storage area on successful save.
			*/
			
			DataFile mergedData=SaveUtil.MergeInternalExternalSaveData(profileName);
			// The merged result is flushed before the backup merge below, which builds the
			// DataFile used from here on.
			mergedData.Flush(true); 
			
			//Saving backup data also to SD card 
			saveData = SaveUtil.MergeBackupSaveData(profileName);			
			saveData.SaveBackup();
        }
		else 
		{
			//This is all the other platforms
			dataLocation = SaveUtil.GetInternalDataPath();		
			//Here we are just pointing to the internal data filename.
			saveData = new DataFile(dataLocation+ "/" + profileName + ".txt");			
		}
		Util.Log("Using save data at location: " + saveData.filePath);
		
        // Written on every construction, so even a fresh file has the name key that Erase reads
        // back.
        saveData.SetString("name", profileName);
    }

    public void Save()
    {
        saveData.Flush(false);
    }

    public void Erase()
    {
        // The name is read before DeleteAll and written back after it, so an erased profile keeps
        // its name while all progress and settings are cleared. Save then writes out the emptied
        // state.
        string name = saveData.GetString("name");

        saveData.DeleteAll();
        saveData.SetString("name", name);

        Save();
    }

    /// <summary>
    /// Sums live per-pack counts rather than the saved starCount, and returns 0 when no packs are
    /// loaded.
    /// </summary>
    public int GetTotalStarsEarned()
    {
        int totalEarned = 0;
        if (Managers.Game.shiftPacks != null)
        {
            for (int j = 0; j < Managers.Game.shiftPacks.Length; j++)
            {
                totalEarned += Managers.Game.shiftPacks[j].GetStarsEarned();
            }
        }
        return totalEarned;
    }

    public int GetTotalMedalsEarned()
    {
        int totalEarned = 0;
        if (Managers.Game.shiftPacks != null)
        {
            for (int j = 0; j < Managers.Game.shiftPacks.Length; j++)
            {
                totalEarned += Managers.Game.shiftPacks[j].GetMedalsEarned();
            }
        }
        return totalEarned;
    }

    public bool IsPackUnlocked(int packId)
    {
        return saveData.GetBool(packId + unlocked, false);
    }

    public void UnlockPack(int packId, bool isUnlocked)
    {
        saveData.SetBool(packId + unlocked, isUnlocked);
    }

    public bool IsShiftUnlocked(string shiftId)
    {
        return saveData.GetBool(shiftId + unlocked, false);
    }

    public void UnlockShift(string shiftId, bool isUnlocked)
    {
        saveData.SetBool(shiftId + unlocked, isUnlocked);
    }

    public void SaveShiftData(ShiftData shift)
    {
        string shiftId = shift.GetShiftId();

        // set the shift's highscore
        saveData.SetInt(shiftId + highScore, shift.highScore);

        // get the value saved for stars
        int previousStarsEarned = saveData.GetInt(shiftId + stars, 0);
        // Only an improvement adds to the total. If 2 were saved and 3 are earned now, 1 is added.
        // If 3 were saved and 2 are earned now, nothing is added and the saved 3 stays, so a
        // shift's stored stars never go down.
        int starsToAdd = shift.starsEarned - previousStarsEarned;
        if (starsToAdd > 0)
        {
            // if this was a new stars high score, update the total starCount
            // and save the shift info to the file
            int totalStars = saveData.GetInt(starCount);
            totalStars += starsToAdd;

            saveData.SetInt(starCount, totalStars);
            saveData.SetInt(shiftId + stars, shift.starsEarned);
        }

        bool gotMedal1 = saveData.GetBool(shiftId + medal1);
        bool gotMedal2 = saveData.GetBool(shiftId + medal2);
        int medalsToAdd = 0;
        // Medals are one-way flags. A medal already recorded is neither counted again nor cleared
        // when a later run misses it.
        if (gotMedal1 == false && shift.earnedSilverMedal == true)
        {
            medalsToAdd++;
            saveData.SetBool(shiftId + medal1, true);
        }
        if (gotMedal2 == false && shift.earnedGoldMedal == true)
        {
            medalsToAdd++;
            saveData.SetBool(shiftId + medal2, true);
        }
        if (medalsToAdd > 0)
        {

            int totalMedals = saveData.GetInt(medalCount);
            totalMedals += medalsToAdd;
            saveData.SetInt(medalCount, totalMedals);
        }

        // Playthrough counts are overwritten with the shift's values, so the caller must pass
        // cumulative numbers.
        saveData.SetInt(shiftId + successfulPlaythroughs, shift.successfulPlaythroughs);
        saveData.SetInt(shiftId + failedPlaythroughs, shift.failedPlaythroughs);

		// Leaderboards get totals summed from the in-memory shift packs, not the starCount and
		// medalCount keys just updated.
		SocialGamingManager.Leaderboards_ReportScore_Stars(GetTotalStarsEarned());
		SocialGamingManager.Leaderboards_ReportScore_Medals(GetTotalMedalsEarned());
    }

    public void LoadShiftData(ShiftData shift)
    {
        string shiftId = shift.GetShiftId();

        shift.highScore = saveData.GetInt(shiftId + highScore, 0);
        shift.starsEarned = saveData.GetInt(shiftId + stars, 0);
        shift.earnedSilverMedal = saveData.GetBool(shiftId + medal1, false);
        shift.earnedGoldMedal = saveData.GetBool(shiftId + medal2, false);
        shift.successfulPlaythroughs = saveData.GetInt(shiftId + successfulPlaythroughs, 0);
        shift.failedPlaythroughs = saveData.GetInt(shiftId + failedPlaythroughs, 0);
    }
	
	/// <summary>
	/// Shows how many more medals or stars are needed to reach pCount, computed as pCount minus the
	/// current total. For example, pCount 10 with 7 medals shows 3; a total at or above pCount
	/// gives zero or a negative number.
	/// </summary>
	public void PopUp_CantProgress(CantProgressPopUpType pType,int pCount)
	{
		string goName=string.Empty;
		string message=string.Empty;		
		// This names the icon to hide. For medals the star child is hidden, leaving the medal icon
		// visible, and for stars it is the other way round.
		goName=(pType==CantProgressPopUpType.Medals)?"StarIcon":"MedalIcon";
		int haveCount=0;
		if(pType==CantProgressPopUpType.Medals)
		{	
			haveCount=GetTotalMedalsEarned();
		}else
		{
			haveCount=GetTotalStarsEarned();	
		}			
		int needCount=pCount-haveCount;		
		message=LanguageManager.String_TryGetValue(CANT_PROGRESS_MESSAGE);
		// The localized message has <HOWMANY> and <WHAT> placeholders, and the title reuses <WHAT>
		// with the same localized word.
		message=message.Replace("<HOWMANY>",needCount.ToString());
		message=message.Replace("<WHAT>",(pType==CantProgressPopUpType.Medals)?LanguageManager.String_TryGetValue("Popup.CantProgress.Medals"):LanguageManager.String_TryGetValue("Popup.CantProgress.Stars"));
		PopupManager.PopUp_Show_Generic(
			LanguageManager.String_TryGetValue(CANT_PROGRESS_TITLE).Replace("<WHAT>",(pType==CantProgressPopUpType.Medals)?LanguageManager.String_TryGetValue("Popup.CantProgress.Medals"):LanguageManager.String_TryGetValue("Popup.CantProgress.Stars")),
		    Resources.Load("Common/Icons/ui_packs_lock") as GameObject, 
			Vector3.one, 
			Vector3.zero, 
			message,
			LanguageManager.String_TryGetValue(CANT_PROGRESS_OK),
	        string.Empty,
			null,
			delegate(Popup pPopup) {
			// Runs once the popup exists: shows the required count on the lock icon and routes the
			// Android buttons to the popup's left button.
			GameObject icon = pPopup.GetIcon();
			icon.GetComponentInChildren<SpriteText>().Text=pCount.ToString();
			foreach (Transform child in icon.transform)
			{
				if (child.name == goName)
				{
					child.GetComponent<PackedSprite>().Hide(true);
				}
			}	
			DeviceManager.Android_Buttons_Set(new DeviceManager.AndroidButtonEvent(pPopup.LeftButton),null,new DeviceManager.AndroidButtonEvent(pPopup.LeftButton));						
		},
		null,		
		delegate(Popup pPopup) {			
			(pPopup as GenericPopup).StartCoroutine(Managers.Gui.HidePanelOverlay(0.5f));
			// This callback hides the panel overlay over half a second, using the popup as the
			// coroutine host, and switches the game to pack selection.
			Managers.Game.SetState(GameState.PACK_SELECT);
		},	
		delegate(Popup pPopup) {			
			// This callback hands the Android buttons back to the current shift's results panel
			// when one exists.
			if (Managers.Game.currentShift!=null && Managers.Game.currentShift.resultsPanel!=null)
			{
				Managers.Game.currentShift.resultsPanel.AndroidButtons_Set();
			}
		});	
	}

    /// <summary>
    /// Marks every pack and shift unlocked, zeroes each row's star and medal thresholds, then
    /// flushes the save file. rowLockedMedals must be at least as long as rowLockedStars.
    /// </summary>
    public void UnlockAll()
    {
        foreach (ShiftPack shiftPack in Managers.Game.shiftPacks)
        {
            shiftPack.SetUnlocked(true);

            foreach (ShiftData shift in shiftPack.shifts)
            {
                shift.SetUnlocked(true);
            }

            for (int i = 0; i < shiftPack.rowLockedStars.Length; ++i)
            {
                shiftPack.rowLockedStars[i] = 0;
                shiftPack.rowLockedMedals[i] = 0;
            }
        }

        Save();
    }

    public int GetUnlocked()
    {
        // Counts unlocked shifts across all packs. Managers.Game.shiftPacks must be non-null here,
        // unlike in the star and medal sums.
        int unlocked = 0;
        foreach (ShiftPack shiftPack in Managers.Game.shiftPacks)
        {
            for (int i = 0; i < shiftPack.shifts.Count; ++i)
            {
                ShiftData shift = shiftPack.shifts[i];
                unlocked += shift.IsUnlocked() ? 1 : 0;
            }
        }
        return unlocked;
    }

    public int GetCompleted()
    {
        int completed = 0;
        foreach (ShiftPack shiftPack in Managers.Game.shiftPacks)
        {
            for (int i = 0; i < shiftPack.shifts.Count; ++i)
            {
                ShiftData shift = shiftPack.shifts[i];
                // A shift counts as completed once it has at least one successful playthrough.
                completed += shift.successfulPlaythroughs > 0 ? 1 : 0;
            }
        }
        return completed;
    }
	
	public int Progress_Levels_Ended_Get()
	{
		return saveData.GetInt(PROGRESS_LEVELS_ENDED,0);
	}
	
	public void Progress_Levels_Ended_Set(int count)
	{
		saveData.SetInt(PROGRESS_LEVELS_ENDED,count);	
	}
	
	public int Achievement_Progress_Get(string pKey)
	{
		// Keys get the prefix, so key "x" is stored as "achievement_x", and a key never written
		// reads as 0.
		return saveData.GetInt(ACHIEVEMENT_PROGRESS + pKey, 0);
	}
	
	public void Achievement_Progress_Set(string pKey, int pProgress)
	{
		saveData.SetInt(ACHIEVEMENT_PROGRESS + pKey, pProgress);
	}

    public void Settings_SetAudio(bool pAudioOn)
    {
        saveData.SetBool(settingsAudio, pAudioOn);
    }

    public bool Settings_GetAudio()
    {
        // Audio defaults to on when the key was never written.
        bool audioOn = true;
        if (saveData.HasKey(settingsAudio))
            audioOn = saveData.GetBool(settingsAudio);

        return audioOn;
    }

    public void Settings_SetLanguage(string language)
    {
        saveData.SetString(settingsLanguage, language);
    }

    public string Settings_GetLanguage()
    {
        // Returns "None" when no language has been saved.
        return saveData.GetString(settingsLanguage, "None");
    }

    public void Settings_SetGameCenterAttempts(int attempts)
    {
        saveData.SetInt(settingsGameCenterAttempts, attempts);
    }

    public int Settings_GetGameCenterAttempts()
    {
        return saveData.GetInt(settingsGameCenterAttempts, 0);
    }

	public void ActiveLeaderboardType_Set(int pLeaderboardType)
	{
		saveData.SetInt(activeLeaderboardType, pLeaderboardType);
	}
	
	public int ActiveLeaderboardType_Get()
	{
		return saveData.GetInt(activeLeaderboardType, 0);
	}
	
	public int ChartboostAdsShown_Get()
	{
		return saveData.GetInt(CB_ADS_SHOWN, 0);
	}
	
	public void ChartboostAdsShown_Set(int val)
	{
		saveData.SetInt(CB_ADS_SHOWN, val);
	}
	
	/// <summary>
	/// Each call counts one more launch and adds pSessionTime to the running total. The boot count
	/// is kept separately by Analytics_RecordBoot.
	/// </summary>
	public void Analytics_SaveOnQuit(float pSessionTime)
	{
		saveData.SetInt(ANALYTICS_LAUNCHCOUNT,Analytics_LaunchCount() + 1);
		saveData.SetFloat(ANALYTICS_TOTALTIME,Analytics_TotalTime() + pSessionTime);
	}
		
	public void Analytics_RecordBoot()
	{
		int bootCount=Analytics_BootCount();
		bootCount+=1;
		saveData.SetInt(ANALYTICS_BOOTCOUNT,bootCount);
	}
	
	public int Analytics_BootCount()
	{
		return saveData.GetInt(ANALYTICS_BOOTCOUNT,0);
	}
	
	public int Analytics_LaunchCount()
	{
		int launchCount=0;
		if(saveData.HasKey(ANALYTICS_LAUNCHCOUNT))
		{
			launchCount=saveData.GetInt(ANALYTICS_LAUNCHCOUNT);
		}
		return launchCount;
	}
	
	public float Analytics_TotalTime()
	{
		float totalTime=0.0f;
		if(saveData.HasKey(ANALYTICS_TOTALTIME))
		{
			totalTime=saveData.GetFloat(ANALYTICS_TOTALTIME);
		}		
		return totalTime;
	}
	
	public void Analytics_InstallTime_Set()
	{		
		// Stores the whole seconds since the Unix epoch in UTC, truncated to an int. The getter
		// returns 0 if this was never called.
		TimeSpan epochTime = DateTime.UtcNow - new DateTime(1970, 1, 1);
		int installTime = (int)epochTime.TotalSeconds;  
		saveData.SetInt(ANALYTICS_INSTALLTIME, installTime);
	}
		
	public int Analytics_InstallTime_Get()
	{
		return saveData.GetInt(ANALYTICS_INSTALLTIME, 0);
	}	
	
	public System.DateTime Iddiction_LastDisplayTime_Get()
	{
		// Only year, month, day and hour are stored, so a saved 14:37 reads back as 14:00. With
		// nothing saved the result is year 1900, month 1, day 1, hour 0.
		int pYear=saveData.GetInt(IDDICTION_TIME_YEAR,1900);
		int pMonth=saveData.GetInt(IDDICTION_TIME_MONTH,1);
		int pDay=saveData.GetInt(IDDICTION_TIME_DAY,1);
		int pHour=saveData.GetInt(IDDICTION_TIME_HOUR,0);
		DateTime pDisplayTime=new DateTime(pYear,pMonth,pDay,pHour,0,0);
		return pDisplayTime;
	}
	
	public void Iddiction_LastDisplayTime_Set(System.DateTime displayTime)
	{		
		saveData.SetInt(IDDICTION_TIME_YEAR,displayTime.Year);
		saveData.SetInt(IDDICTION_TIME_MONTH,displayTime.Month);
		saveData.SetInt(IDDICTION_TIME_DAY,displayTime.Day);
		saveData.SetInt(IDDICTION_TIME_HOUR,displayTime.Hour);
	}
	
	public bool Iddiction_GotForFree_Get()
	{
		return saveData.GetBool(IDDICTION_GOTFORFREE,false);
	}
	
	public void Iddiction_GotForFree_Set(bool gotForFree)
	{
		saveData.SetBool(IDDICTION_GOTFORFREE,gotForFree);
	}
	
	/// <summary>
	/// Lets callers tell a flag that was never recorded apart from an explicit false, which the
	/// getter alone cannot do.
	/// </summary>
	public bool Iddiction_GotForFree_HasKey()
	{
		return saveData.HasKey(IDDICTION_GOTFORFREE);	
	}
	
	public RatingManager.RatingState Rating_State_Get()
	{
		// With no saved state the rating flow starts at Virgin. A saved value is cast straight
		// back from its stored int.
		RatingManager.RatingState pState=RatingManager.RatingState.Virgin;
		if(saveData.HasKey(RATING_STATE))
		{
			pState=(RatingManager.RatingState)saveData.GetInt(RATING_STATE);
		}		
		return pState;	
	}
	
	public float Rating_Time_Get()
	{
		float time=0.0f;
		if(saveData.HasKey(RATING_TIME))
		{
			time=saveData.GetFloat(RATING_TIME);
		}		
		return time;
	}
	
	public bool Rating_Queue_Get()
	{
		bool queued=false;
		if(saveData.HasKey(RATING_QUEUED))
		{
			queued=saveData.GetBool(RATING_QUEUED);
		}		
		return queued;	
	}
	
	public int Rating_LaunchCount_Get()
	{
		int launchCount=0;
		if(saveData.HasKey(RATING_LAUNCHCOUNT))
		{
			launchCount=saveData.GetInt(RATING_LAUNCHCOUNT);
		}		
		return launchCount;		
	}
	
	public int Rating_ShowCount_Get()
	{
		int showCount=0;
		if(saveData.HasKey(RATING_SHOWCOUNT))
		{
			showCount=saveData.GetInt(RATING_SHOWCOUNT);
		}		
		return showCount;		
	}
	
	public string Ratings_Version_Get()
	{
		// Without a saved version the current build's version is returned, so a fresh profile
		// looks as if it were stamped by this build.
		string version=Settings.Debug.versionNumber;
		if(saveData.HasKey(RATING_VERSION))
		{
			version=saveData.GetString(RATING_VERSION);
		}		
		return version;		
	}
	
	/// <summary>
	/// Records a rating prompt's time and counts, stamps the current version and clears the queued
	/// flag in one step.
	/// </summary>
	public void Rating_Set(float pLastTime,int pLaunchCount,int pShowCount)
	{
		saveData.SetFloat(RATING_TIME,pLastTime);
		saveData.SetInt(RATING_LAUNCHCOUNT,pLaunchCount);
		saveData.SetInt(RATING_SHOWCOUNT,pShowCount);
		saveData.SetString(RATING_VERSION,Settings.Debug.versionNumber);
		saveData.SetBool(RATING_QUEUED,false);
	}
	
	public void Rating_State_Set(RatingManager.RatingState pState)
	{
		saveData.SetInt(RATING_STATE,(int)pState);		
	}
	
	public void Rating_Queue_Set(bool xQueue)
	{
		saveData.SetBool(RATING_QUEUED,xQueue);		
	}
		
	public void Rating_ShowCount_Set(int pCount)
	{
		saveData.SetInt(RATING_SHOWCOUNT,pCount);		
	}
	
	public bool IAP_GameUnlock_Unlocked_Get()
	{
		bool unlocked=false;
		if(saveData.HasKey(IAP_GAMEUNLOCK_UNLOCKED))
		{
			unlocked=saveData.GetBool(IAP_GAMEUNLOCK_UNLOCKED);
		}		
		return unlocked;	
	}
	
	public void IAP_GameUnlock_Unlocked_Set(bool pValue)
	{
		saveData.SetBool(IAP_GAMEUNLOCK_UNLOCKED,pValue);		
	}
	
	public void IAP_AdFree_Set(bool val)
	{
		saveData.SetBool(IAP_ADFREE,val);	
	}
	
	public bool IAP_AdFree_Get()
	{
		return saveData.GetBool(IAP_ADFREE,false);
	}
	
	public void IAP_SawTrialPopup_Set(int index,bool sawIt = true)
	{
		// Only indices 1 to 3 map to keys. Any other index is ignored here and reads back false
		// from the getter.
		switch(index)
		{
		case 1:
			saveData.SetBool(IAP_SAWTRIALPOPUP1,sawIt);
			break;
		case 2:
			saveData.SetBool(IAP_SAWTRIALPOPUP2,sawIt);
			break;
		case 3:
			saveData.SetBool(IAP_SAWTRIALPOPUP3,sawIt);
			break;
		}		
	}
	
	public bool IAP_SawTrialPopup_Get(int index)
	{		
		switch(index)
		{
		case 1:
			return saveData.GetBool(IAP_SAWTRIALPOPUP1,false);
		case 2:
			return saveData.GetBool(IAP_SAWTRIALPOPUP2,false);
		case 3:
			return saveData.GetBool(IAP_SAWTRIALPOPUP3,false);
		default:
			return false;
		}		
	}
	
	public float IAP_PopupTimer_Get()
	{
		return saveData.GetFloat(IAP_POPUPTIMER,0.0f);
	}
	
	public void IAP_PopupTimer_Set(float time)
	{
		saveData.SetFloat(IAP_POPUPTIMER,time);
	}
	
	public void Lite_SawGameFinishedPopup_Set(bool sawIt)
	{
		saveData.SetBool(LITE_SAWGAMECOMPLETEDPOPUP,sawIt);			
	}
	
	public bool Lite_SawGameFinishedPopup_Get()
	{
		return saveData.GetBool(LITE_SAWGAMECOMPLETEDPOPUP,false);	
	}
	
	public void Tutorial_SawCoinsTutorial_Set(bool pSawIt)
	{
		saveData.SetBool(TUTORIAL_COINS_SEEN,pSawIt);			
	}
	
	public bool Tutorial_SawCoinsTutorial_Get()
	{
		return saveData.GetBool(TUTORIAL_COINS_SEEN,false);	
	}
	
	public void Frenzy_SawPromo_Set(bool pSawIt)
	{
		saveData.SetBool(FRENZY_PROMO_SEEN,pSawIt);			
	}
	
	public bool Frenzy_SawPromo_Get()
	{
		return saveData.GetBool(FRENZY_PROMO_SEEN,false);	
	}
	
	public void FbLeaderboard_Score_Set(int pScore)
	{
		saveData.SetInt(FB_HIGH_SCORE,pScore);			
	}
	
	public int FbLeaderboard_Score_Get()
	{
		return saveData.GetInt(FB_HIGH_SCORE,0);	
	}
	
	public void FbLeaderboard_Rank_Set(int pRank)
	{
		saveData.SetInt(FB_RANK,pRank);			
	}
	
	public int  FbLeaderboard_Rank_Get()
	{
		return saveData.GetInt(FB_RANK,0);	
	}

	public void FbLeaderboard_ActivePlayers_Set(int pActive)
	{
		saveData.SetInt(FB_ACTIVE_PLAYERS,pActive);			
	}
	
	public int  FbLeaderboard_ActivePlayers_Get()
	{
		return saveData.GetInt(FB_ACTIVE_PLAYERS,0);	
	}
	
	public void FbLeaderboard_Initial_Set(bool pSet)
	{
		saveData.SetBool(FB_INITIAL_FLAG,pSet);			
	}
	
	public bool  FbLeaderboard_Initial_Get()
	{
		// Defaults to true when unset, unlike the other flags in this class.
		return saveData.GetBool(FB_INITIAL_FLAG,true);	
	}
}
