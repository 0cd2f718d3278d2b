/*
 * Collects gameplay, menu and app-lifecycle analytics as named events with string parameters and
 * sends them to Flurry through FlurryAndroid. All state is static: Session_Start opens a tracking
 * session, State_Set records the exit and entry of each screen change, the Level_ methods follow
 * one level from start through finishes to end, and Session_Stop emits session totals and closes
 * the session. Every event passes through LogEvent into a queue that Update drains one entry per
 * call, while Session_Stop drains as much as a size budget allows before ending the session. Enum
 * values become readable text by indexing parallel string arrays, so each array's order must
 * follow its enum's declaration order.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticsManager
{
	/// <summary>
	/// Session_Start passes this key to onStartSession for Publish builds and KEY_ANDROID_DEBUG for
	/// any other build type.
	/// </summary>
	private const string KEY_ANDROID = "FLURRY_ANDROID_KEY";
	private const string KEY_ANDROID_DEBUG = "FLURRY_ANDROID_DEBUG_KEY";
	private const string KEY_ANDROID_CHINAMOBILE = "FLURRY_ANDROID_CHINAMOBILE_KEY";
	private const string KEY_ANDROID_INCROSS = "FLURRY_ANDROID_INCROSS_KEY";
	private const string KEY_ANDROID_INCROSS_LITE = "FLURRY_ANDROID_INCROSS_LITE_KEY";
	private const string KEY_IOS = "FLURRY_IOS_KEY";
	private const string KEY_IOS_DEBUG = "FLURRY_IOS_DEBUG_KEY";
	private const bool DEBUG = false;
	
	/// <summary>
	/// Budget for Stack_FlushAllSafely: queued events are flushed while the running total of their
	/// CalculateSize results stays below this value.
	/// </summary>
	private const int STACK_THRESHOLD = 512;
	
	/// <summary>
	/// Joins label parts into layered event names, e.g. LABEL_STATE_EXIT, this and "Main Menu" give
	/// "State : Exit : Main Menu".
	/// </summary>
	private const string LABEL_DELIMETER = " : ";
	private const string LABEL_STATE = "State";
	private const string LABEL_STATE_ENTER = "State : Enter";
	private const string LABEL_STATE_EXIT = "State : Exit";
	private const string LABEL_LEVEL = "Level";
	private const string LABEL_LEVEL_START = "Level : Start";
	private const string LABEL_LEVEL_RESUME = "Level : Resume";
	private const string LABEL_LEVEL_END = "Level : End";
	private const string LABEL_LEVEL_SUCCESS = "Level : Success";
	private const string LABEL_LEVEL_FAIL = "Level : Fail";
	/// <summary>
	/// Ends with a space because Level_LevelCompletionThreshold appends the threshold number
	/// directly, giving names like "Level : Level Threshold 12".
	/// </summary>
	private const string LABEL_LEVEL_THRESHOLD = "Level : Level Threshold ";
	private const string LABEL_BUTTONEVENT = "Button";
	private const string LABEL_LEVELPACKEVENT = "Level Pack";
	private const string LABEL_LEVELPACKEVENT_OPEN = "Level Pack : Open";
	private const string LABEL_LEVELPACKEVENT_SCAN = "Level Pack : Scan";
	private const string LABEL_LEVELPACKEVENT_UNLOCK = "Level Pack : Unlock";
	private const string LABEL_LEVELPACKEVENT_FINISHED = "Level Pack : Finished";
	private const string LABEL_SESSION = "Session";
	private const string LABEL_SESSION_END = "Session : End";
	private const string LABEL_SESSION_TYPEPLAYCOUNT = "Session : Type Play Count";
	private const string LABEL_SESSION_LASTLEVEL = "Session : Last Level";
	private const string LABEL_POPUP = "Popup";
	private const string LABEL_POPUP_REWARD = "Popup : Reward";
	private const string LABEL_POPUP_RATE = "Popup : Rate";
	private const string LABEL_LITE = "Lite";
	private const string LABEL_ACHIEVEMENT = "Achievement";
	private const string LABEL_META = "Meta";
	private const string LABEL_FACEBOOK_LOGIN = "Facebook : Login";
	private const string LABEL_FACEBOOK_LOGOUT = "Facebook : Logout";
	private const string LABEL_FACEBOOK_INVITE = "Facebook : Invite";
	private const string LABEL_FRENZY_POWERUPS = "Frenzy : Powerup : Used";
	private const string LABEL_FRENZY_ENDLEVEL = "Frenzy : Level : End";
	/// <summary>
	/// Score buckets picked by Frenzy_Level_End; each lower bound is exclusive, so a score exactly
	/// on a boundary lands in the bucket below.
	/// </summary>
	private const string LABEL_FRENZY_SCORE_6M = "Frenzy : Score : Over 6M";
	private const string LABEL_FRENZY_SCORE_5M = "Frenzy : Score : 5M - 6M";
	private const string LABEL_FRENZY_SCORE_4M = "Frenzy : Score : 4M - 5M";
	private const string LABEL_FRENZY_SCORE_3M = "Frenzy : Score : 3M - 4M";
	private const string LABEL_FRENZY_SCORE_2M = "Frenzy : Score : 2M - 3M";
	private const string LABEL_FRENZY_SCORE_1M = "Frenzy : Score : 1M - 2M";
	private const string LABEL_FRENZY_SCORE_500K = "Frenzy : Score : 500K - 1M";
	private const string LABEL_FRENZY_SCORE_0K = "Frenzy : Score : Under 500K";
	/// <summary>
	/// Gold buckets picked by Frenzy_Level_End, with the same exclusive lower bounds as the score
	/// buckets.
	/// </summary>
	private const string LABEL_FRENZY_GOLD_3K = "Frenzy : Gold : Over 3K";
	private const string LABEL_FRENZY_GOLD_2K = "Frenzy : Gold : 2K - 3K";
	private const string LABEL_FRENZY_GOLD_1K = "Frenzy : Gold : 1K - 2K";
	private const string LABEL_FRENZY_GOLD_0K = "Frenzy : Gold : Under 1K";	
	private const string LABEL_FRENZY_TUTORIAL_WELCOME = "Frenzy : Tutorial : Welcome";
	private const string LABEL_FRENZY_TUTORIAL_MULTIPLIER = "Frenzy : Tutorial : Multiplier";
	private const string LABEL_FRENZY_TUTORIAL_COINS = "Frenzy : Tutorial : Coins";
	private const string LABEL_FRENZY_TUTORIAL_BUTTON = "Frenzy : Tutorial : Button";
	private const string LABEL_FRENZY_UPSELL = "Frenzy : Upsell";
	private const string LABEL_FRENZY_UPSELL_ITEM = "Frenzy : Upsell : Item";
	
	private const string PARAM_TIME = "Time";
	private const string PARAM_FPS = "FPS";
	private const string PARAM_FROM = "From";
	private const string PARAM_NAME = "Name";
	private const string PARAM_TYPE = "Type";
	private const string PARAM_STARS = "Stars";
	private const string PARAM_SCORE = "Score";
	private const string PARAM_MEDALS = "Medals";
	private const string PARAM_TOTALSTARS = "TotalStars";
	private const string PARAM_TOTALMEDALS = "TotalMedals";
	private const string PARAM_DELTASTARS = "DeltaStars";
	private const string PARAM_DELTAMEDALS = "DeltaMedals";
	private const string PARAM_COMPLETE = "Complete";
	private const string PARAM_ATTEMPTS = "Attempts";
	private const string PARAM_COUNT = "Count";
	private const string PARAM_ACTION = "Action";
	private const string PARAM_EXITLEVEL = "ExitLevel";
	private const string PARAM_CONDITION = "Condition";
	private const string PARAM_STATE = "State";
	private const string PARAM_SCREEN = "Screen";
	private const string PARAM_GOLD = "Gold";
	private const string PARAM_GOLDFORSTARS = "GoldForStars";
	private const string PARAM_GOLDFORMEDALS = "GoldForMedals";
	private const string PARAM_HIGHSCORE = "HighScore";	
	private const string PARAM_FAIL = "Fail";
	private const string PARAM_SUCCESS = "Success";
	private const string PARAM_RESTART = "Restart";
	private const string PARAM_END = "EndWhere";
	private const string PARAM_ENDTYPE = "EndType";
	private const string PARAM_BROKEN = "ItemsBroken";
	private const string PARAM_MOSTBROKEN = "BrokenList";
	private const string PARAM_FAILTYPE = "FailedBy";
	private const string PARAM_SESSION_LAUNCHCOUNT = "LaunchCount";
	private const string PARAM_SESSION_SOUND = "Sound";
	private const string PARAM_SESSION_ENDTYPE = "ExitType";
	private const string PARAM_SESSION_LANGUAGE = "Language";
	private const string PARAM_META_CHANNEL = "DistributionChannel";
	private const string PARAM_META_PURCHASETYPE = "PurchaseType";
	private const string PARAM_META_LANGUAGE = "Language";
	/// <summary>
	/// Channel values chosen by Metadata_Log from the build target; targets without a case here are
	/// reported as "PC".
	/// </summary>
	private const string VALUE_META_CHANNEL_APPLE = "Apple";
	private const string VALUE_META_CHANNEL_SKYNET = "SkyNet";
	private const string VALUE_META_CHANNEL_GOOGLE = "Google";
	private const string VALUE_META_CHANNEL_NOOK = "Nook";
	private const string VALUE_META_CHANNEL_AMAZON = "Amazon";
	private const string VALUE_META_CHANNEL_MOBIROO = "Mobiroo";
	private const string VALUE_META_CHANNEL_SAMSUNG = "Samsung";
	private const string VALUE_META_CHANNEL_FUHU = "Fuhu";
	private const string VALUE_META_CHANNEL_CHINAMOBILE = "China Mobile";
	private const string VALUE_META_CHANNEL_INCROSS = "Incross";
	private const string VALUE_META_CHANNEL_TMOBILE = "T-Mobile";
	private const string VALUE_META_CHANNEL_HUMBLE = "Humble Bundle";
	private const string VALUE_META_CHANNEL_TOYSRUS = "Toys R Us";


#region private_data
	/// <summary>
	/// State flags for logging session trakcing metrics
	/// </summary>
	private static bool running			= false;
	/// <summary>
	/// Wall-clock start of the current tracking session; the Time parameter on session, button,
	/// pop-up, pack and achievement events is the rounded seconds since this.
	/// </summary>
	private static System.DateTime sessionTimeStart;
	/// <summary>
	/// Star and medal totals at session start; Session_Start sets both to -1 and
	/// Session_SetTotalCounts fills them from the profile on the next State_Set, so Session_Stop
	/// can report deltas.
	/// </summary>
	private static int sessionStartStars					= 0;
	private static int sessionStartMedals					= 0;
	/// <summary>
	/// Identity, outcome and end kind of the most recently finished level, written by Level_Finish
	/// and Level_End and reported in the Session : Last Level event.
	/// </summary>
	private static int sessionLastLevelID					= -1;
	private static AnalyticsLastLevelState sessionLastLevelState;
	private static AnalyticsLevelEnd sessionLastLevelEnd;
	private static LevelType sessionLastLevelType;
	
	/// <summary>
	/// State flags for logging level session tracking metrics
	/// session: session as defined by Flurry, the duration of time that the 
	/// level was on screen. Engine may shut off level when it is paused so in 
	/// game we have other flags for those cases
	/// </summary>
	
	private static bool levelSessionActive			= false;
	/// <summary>
	/// Start of the on-screen stretch of a level, reset by Level_Start and Level_Resume and
	/// measured by Level_Finish; levelSessionActive is true from Level_Start until Level_Finish,
	/// and Level_Quit reads it to report an InPlay ending.
	/// </summary>
	private static System.DateTime levelSessionTimeStart;
	private static int levelSessionFramesStart			= 0;
	
	/// <summary>
	/// State flags for logging level tracking metrics
	/// level: an entire level for the given AnalyticsManager.Level_Start() call
	/// level starts when the level is initialized or resumed
	/// level ends when the level is being reset (user quit or finishes level)
	/// level can be suspended and resumed (resumed on pause) 
	/// </summary>
	private static int levelID							= -1;
	/// <summary>
	/// Copy of levelID taken in Level_Start so Level_Resume can restore the level identity after an
	/// app resume.
	/// </summary>
	private static int levelIDPrevious					= -1;
	/// <summary>
	/// Set by Level_End and cleared by Level_Start and Level_Resume; keeps Level_Start from ending
	/// an already ended level a second time.
	/// </summary>
	private static bool levelEnded						= false;
	private static LevelType levelType;
	/// <summary>
	/// Start of the whole level across finishes and retries, measured by Level_End for the totaled
	/// Time and FPS.
	/// </summary>
	private static System.DateTime levelTimeStart;
	private static int levelFramesStart					= 0;
	/// <summary>
	/// Per-type play counts and accumulated seconds, indexed by the LevelType integer value and
	/// sized to the ten LEVEL_TYPE_ entries; Session_Start replaces both arrays so they cover one
	/// session.
	/// </summary>
	private static int[] levelTypeCounts				= new int[10];
	private static float[] levelTypeTimes				= new float[10];
	/// <summary>
	/// Start values come from the ShiftData given to Level_Start; the Last values are updated by
	/// each Level_Finish and reported by Level_End.
	/// </summary>
	private static int levelStarsStart					= 0;
	private static int levelScoreStart					= 0;
	private static int levelMedalsStart					= 0;
	private static int levelStarsLast					= 0;
	private static int levelScoreLast					= 0;
	private static int levelMedalsLast					= 0;
	/// <summary>
	/// Outcome counters for the tracked level, reset when Level_Start begins a different level.
	/// </summary>
	private static int levelFails						= 0;
	private static int levelRestarts					= 0;
	private static int levelSuccess						= 0;
	/// <summary>
	/// Limits LevelPackEvent_Scan to one event per tracking session; Session_Start clears it.
	/// </summary>
	private static bool levelPackScanned				= false;
	
	
	/// <summary>
	/// Current screen state and the one left before it; Event_App_Resume returns to statePrevious
	/// after a suspend.
	/// </summary>
	private static AnalyticsState state					= AnalyticsState.Start;
	private static AnalyticsState statePrevious			= AnalyticsState.Start;
	/// <summary>
	/// Time and frame count when the current state was entered, used by State_Set to report Time
	/// and FPS of the state being left.
	/// </summary>
	private static System.DateTime stateTimeStart;
	private static int stateFramesStart					= 0;
	
	/// <summary>
	/// Completed-level counts that trigger a threshold event; Level_Finish compares the profile's
	/// completed count with each entry for an exact match.
	/// </summary>
	private static int[] COMPLETED_THRESHOLDS			= new int[13] { 4, 8, 12, 16, 20, 24, 28, 32, 36, 40, 44, 48, 51 };	
	
#endregion	// private_data
	
	#region enums
	/// <summary>
	/// Analytics state defines what state the user is currently in.
	/// When state is changed the previous is ended, and the new is started.
	/// </summary>
	public enum AnalyticsState
	{
		/// <summary>
		/// Values index STATE_NAMES by position, so a new state needs its name added at the same
		/// position.
		/// </summary>
		Start,						// app start
		Quit,						// app quit called
		Suspend,					// app suspended or minimized (focus lost)
		MainMenu,
		Customize,
		Credits,
		AisleSelect,
		LevelSelect,
		Level,						// actively playing the game
		Achievements,
	}
	
	/// <summary>
	/// Category of button interactions
	/// </summary>
	public enum AnalyticsButtonEvent
	{
		/// <summary>
		/// Values index BUTTON_EVENT_NAMES by position; Play is logged under the name "Start".
		/// </summary>
		Options,
		SoundOn,
		SoundOff,
		Play,
		Facebook,
		Twitter,
		Website,
		FeedbackGeneral,
		FeedbackLevel,
		Recommend,
		LevelPauseLevels,
		LevelPauseRestart,
		LevelPauseResume,
		Trailer,
		LevelHUDRestart,
		GameCenterMainMenu,
		GameCenterUltimateBagger,
		GameCenterEndlessRampage,
		GameCenterPowerSurge,
		GameCenterAchievements,
		Classic,
		Challenge
	}
	
	/// <summary>
	/// Event used to provide metrics on ads displayed to user
	/// Triggers are different  by event:
	/// - Availible triggers on app start permutated with...
	///   ...main menu idle + availible pack select idle
	///   ...main menu attract screen + availible pack select idle
	///   ...availible pack select idle + availible
	///   ...availible pack select idle + purchase
	///   ...level select idle + start
	///   ...levels complete banner + continue (on victory)
	///   ...level pause + NewLevel
	///   ...level pause + Resume
	///   ...level pause + fail (restart or menu)
	/// - Locked triggers by up sell icon click in packs
	/// - Unlocked triggers by all levels icon click or level complete (in packs)
	/// - Next Level Locked triggers by start click
	/// - Unlock Button triggers by banner view (dialog)
	/// - Continue Button triggers by purchase (dialog)
	/// </summary>
	public enum AnalyticsLite
	{
		/// <summary>
		/// Values index LITE_NAMES by position.
		/// </summary>
		MainMenuLogo,
		MainMenuButton,
		PackSelectUpsellIcon,
		PackSelectUltimateBagger,
		PackSelectEndlessRampage,
		PackSelectPowerSurge,
		LevelSelectAvailible,
		BannerResults,
		BannerPause,
		AllLevelsComplete,
		NextLevelLocked
	}
	
	/// <summary>
	/// Category of button interactions for PopUp_Reward
	/// </summary>
	public enum AnalyticsPopUpRewardButtonEvent
	{
		/// <summary>
		/// Values index POPUP_REWARD_BUTTONEVENT_NAMES by position.
		/// </summary>
		Go,
		Continue,
	}
	
	/// <summary>
	/// Category of button interactions for PopUp_Rate
	/// </summary>
	public enum AnalyticsPopUpRateButtonEvent
	{
		/// <summary>
		/// Values index POPUP_RATE_BUTTONEVENT_NAMES by position.
		/// </summary>
		Yes,
		Later
	}
	
	/// <summary>
	/// Category of 'Session' interactions
	/// </summary>
	public enum AnalyticsSessionEndType
	{
		/// <summary>
		/// Values index SESSION_ENDTYPE_NAMES by position.
		/// </summary>
		Suspend,
		Quit
	}
	
	/// <summary>
	/// Used to track last state of level
	/// </summary>
	public enum AnalyticsLastLevelState
	{
		/// <summary>
		/// Values index SESSION_LASTLEVELSTATUS; None also selects the short Session : Last Level
		/// event that carries only Time.
		/// </summary>
		None,					// the last level was quit by switching then returning to app
		Success,				// the last level was success
		Failure					// the last level was failure
	}
	
	/// <summary>
	/// Used to track how level ended (quit, or went to next level)
	/// </summary>
	public enum AnalyticsLevelEnd
	{
		/// <summary>
		/// Values index LEVEL_END_NAMES in Session_Stop, where LevelSelect shows as "Level End";
		/// Level_End itself logs the enum name instead.
		/// </summary>
		NextLevel,
		LevelSelect,
		InPlay			// used in success cases where the next level begins without playing the level
	}
	
	/// <summary>
	/// Used to track when app is quit with in progress level
	/// otherwise Normal
	/// </summary>
	public enum AnalyticsLevelEndType
	{
		/// <summary>
		/// Chosen by Level_Quit from the state being entered and logged by name in Level_End.
		/// </summary>
		Normal,
		QuitApp,
		SuspendApp
	}
	
	/// <summary>
	/// Logged by name as the Screen parameter of the login, logout and tutorial-button events.
	/// </summary>
	public enum AnalyticsLevelScreen
	{
		Intro,
		Powerups,
		Pause,
		Results
	}
#endregion
	
	/// <summary>
	/// Indexed by the LevelType integer value; the order must follow LevelType, and the ten entries
	/// match the size of levelTypeCounts and levelTypeTimes.
	/// </summary>
	private static string[] LEVEL_TYPE_NAMES = {
		"Standard",
		"Rampage",
		"Puzzle",
		"Endless Rampage Lane",
		"Endless Express Lane",
		"Endless Power Surge",
		"Fizzy",
		"Frenzy",
		"Balanced Breakfast",
		"Food Fight"
	};
	
	/// <summary>
	/// Short codes used by Level_MakePackName, in the same order as LEVEL_TYPE_NAMES.
	/// </summary>
	private static string[] LEVEL_TYPE_ABBREVIATIONS = {
		"STD",
		"RAM",
		"PUZ",
		"ENR",
		"ULB",
		"POS",
		"FIZ",
		"FRE",
		"BAL",
		"FOF"
	};
	
	private static string[] LEVEL_END_NAMES = {
		"Next Level",
		"Level End",
		"In Play"
	};
	
	private static string[] STATE_NAMES = {
		"Start",
		"Quit",
		"Suspend",
		"Main Menu",
		"Customize",
		"Credits",
		"Aisle Select",
		"Level Select",
		"Level",
		"Achievements"
	};
	
	private static string[] BUTTON_EVENT_NAMES = {
		"Options",
		"SoundOn",
		"SoundOff",
		"Start",
		"Facebook",
		"Twitter",
		"Website",
		"Feedback General",
		"Feedback Level",
		"Recommend",
		"Level Pause Levels",
		"Level Pause Restart",
		"Level Pause Resume",
		"Trailer",
		"Level HUD Restart",
		"Game Center Main Menu",
		"Game Center Ultimate Bagger",
		"Game Center Endless Rampage",
		"Game Center Power Surge",
		"Game Center Achievements",
		"Classic",
		"Challenge"
	};
	
	/// <summary>
	/// Indexed by the LevelFailType integer value in Level_Finish, which reaches it only for fail
	/// types other than None.
	/// </summary>
	private static string[] FAIL_TYPE_NAMES = {
		"NoStar",
		"Time",
		"Strikes",
		"Other"
	};
	
	private static string[] SESSION_ENDTYPE_NAMES = {
		"Suspend",
		"Quit"
	};
	
	private static string[] SESSION_LASTLEVELSTATUS = {
		"None",
		"Success",
		"Failure"
	};

	private static string[] POPUP_REWARD_BUTTONEVENT_NAMES = {
		"Go",
		"Continue"
	};
	private static string[] POPUP_RATE_BUTTONEVENT_NAMES = {
		"Yes",
		"Later"
	};
	/// <summary>
	/// Indexed by RatingManager.RatingState and RatingTrigger integer values in PopUp_Rate_Event,
	/// so these two arrays must follow those enums' order.
	/// </summary>
	private static string[] POPUP_RATE_STATE_NAMES = {
		"Virgin",
		"Later",
		"Rated"
	};
	private static string[] POPUP_RATE_TRIGGER_NAMES = {
		"Session",
		"Time",
		"Unlock"
	};
	private static string[] LITE_NAMES = {
		"Main Menu Logo",
		"Main Menu Button",
		"Pack Select Upsell Icon",
		"Pack Select Ultimate Bagger",
		"Pack Select Endless Rampage",
		"Pack Select Power Surge",
		"Level Select Availible",
		"Banner Results",
		"Banner Pause",
		"All Levels Complete",
		"Next Level Locked"
	};
	
	/// <summary>
	/// Private and assigned only here, so LogEvent always queues; the direct-send branches run only
	/// if this is changed.
	/// </summary>
	private static bool logStackActive = true;
	/// <summary>
	/// First-in, first-out queue of pending events; logStackCount is resynced to logStack.Count
	/// after every add and remove and is what the flush loops test.
	/// </summary>
	private static List<AnalyticsLogEvent> logStack = new List<AnalyticsLogEvent>();
	private static int logStackCount = 0;
	
	#region Init, Update, Stack
	
	/// <summary>
	/// Resets state to Start with a fresh state timer, clears levelID so the next Level_Start is
	/// treated as a new level with nothing to auto-end, opens the tracking session, and creates a
	/// GameObject carrying a GameAnalyticsManager component.
	/// </summary>
	public static void Init()
	{
		state = AnalyticsState.Start;
		stateTimeStart = System.DateTime.Now;
		levelID = -1;
		Session_Start();
		GameObject analyticsManagerObject = new GameObject("GameAnalyticsManager");
		analyticsManagerObject.AddComponent<GameAnalyticsManager>();
	}
		
	public static void Update()
	{
		// Each call flushes at most one queued event, so a backlog drains over several calls.
		Stack_Update();
	}
	
	private static void Stack_Update()
	{
		if(logStackCount > 0)
		{
			// Oldest event first: flush, remove, then resync the cached count.
			logStack[0].Flush();
			logStack.RemoveAt(0);
			logStackCount = logStack.Count;
		}
	}
	
	private static void Stack_Add(string pEventName, Dictionary<string, string> pParameters)
	{
		AnalyticsLogEvent log = new AnalyticsLogEvent(pEventName, pParameters);
		logStack.Add (log);
		logStackCount = logStack.Count;
	}
	
	/// <summary>
	/// Flushes from the front while the running size total stays under STACK_THRESHOLD; e.g. sizes
	/// 200, 200, 200 flush the first two (total 400) and stop at 600, leaving the third queued for
	/// Update.
	/// </summary>
	private static void Stack_FlushAllSafely()
	{
		int size = 0;
		while(logStackCount > 0)
		{
			size += logStack[0].CalculateSize();
			if(size < STACK_THRESHOLD)
			{
				logStack[0].Flush();
				logStack.RemoveAt(0);	
				logStackCount = logStack.Count;
			} else
			{
				break;
			}
		}
	}
	
	#endregion
	
	
	#region Logging
	
	/// <summary>
	/// Sends straight to FlurryAndroid without the queue; LogEvent falls back to these overloads
	/// when queuing is off.
	/// </summary>
	public static void LogFlurryEvent(string pEventName)
	{
		FlurryAndroid.logEvent(pEventName);
	}
	
	public static void LogFlurryEvent(string pEventName, Dictionary<string, string> pParameters)
	{
		FlurryAndroid.logEvent(pEventName, pParameters);
	}

	/// <summary>
	/// Every event in this class goes through here: queued when logStackActive, otherwise sent at
	/// once with or without parameters.
	/// </summary>
	private static void LogEvent(string pEventName, Dictionary<string, string> pParameters)
	{
		if(logStackActive)
		{
			Stack_Add(pEventName, pParameters);
		} else if(pParameters != null)
		{
			LogFlurryEvent(pEventName, pParameters);
		} else
		{
			LogFlurryEvent(pEventName);
		}
	}

	#endregion

	#region Session Events : Call from State and App for open and close events
	/// <summary>
	/// App has launched and send staring session data
	/// </summary>
	public static void Session_Start()
	{		
		string startKey = string.Empty;
		// Guarded by running, so a repeated call without a stop in between neither opens a second
		// session nor resets counters.
		if(!running)
		{			
			if(BuildSettings.BuildType == HVBuildType.Publish)
			{
				startKey = KEY_ANDROID;
			} else
			{
				startKey = KEY_ANDROID_DEBUG;
			}
			// The key depends on the build type, picked just above.
			FlurryAndroid.onStartSession(startKey, false, false);
			
			sessionTimeStart = System.DateTime.Now;
			sessionLastLevelState = AnalyticsLastLevelState.None;
			// -1 marks the totals as unread; Session_SetTotalCounts fills them on the next
			// State_Set.
			sessionStartStars = -1;
			sessionStartMedals = -1;
			levelPackScanned = false;

			// Fresh arrays make the per-type counts and times cover this session only.
			levelTypeCounts = new int[10];
			levelTypeTimes = new float[10];
			
			running = true;
			
			RatingManager.Event_Session_Start();
		}
	}
		
	/// <summary>
	/// App has quit and stop session logging events, results in flush action
	/// </summary>
	public static void Session_Stop(AnalyticsSessionEndType pEndType)
	{			
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Does nothing when no session is running, so the summary is emitted once per
		// Session_Start.
		if(running)
		{
			RatingManager.Event_Session_End();
				
			// Elapsed seconds since Session_Start, handed to the profile before the events are
			// built and reused for every Time parameter below.
			float sessionTime = Util_SafeDeltaTime(sessionTimeStart);
			Managers.Profile.Analytics_SaveOnQuit(sessionTime);
			
			parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
			parameters.Add(PARAM_SESSION_LAUNCHCOUNT, Managers.Profile.Analytics_LaunchCount().ToString());
			parameters.Add(PARAM_SESSION_SOUND, Managers.Profile.Settings_GetAudio().ToString());
			// Deltas against the totals captured by Session_SetTotalCounts.
			parameters.Add(PARAM_DELTASTARS, (Managers.Profile.GetTotalStarsEarned() - sessionStartStars).ToString());
			parameters.Add(PARAM_DELTAMEDALS, (Managers.Profile.GetTotalMedalsEarned() - sessionStartMedals).ToString());
			parameters.Add(PARAM_SESSION_ENDTYPE, SESSION_ENDTYPE_NAMES[(int)pEndType]);
			
			// Language is added only when one is set.
			if(LanguageManager.language != null)
			{
				parameters.Add(PARAM_SESSION_LANGUAGE, LanguageManager.language.code);
			}
			
			LogEvent(LABEL_SESSION_END, parameters);
			
			// One Session : Type Play Count event per level type, ten in all, e.g. "Session : Type
			// Play Count : 02 PUZ" with that type's play count and rounded seconds.
			for(int i = 0; i < levelTypeCounts.Length; i++)
			{
				parameters.Clear();
				
				parameters.Add(PARAM_TIME, System.Math.Round(levelTypeTimes[i]).ToString());
				parameters.Add(PARAM_COUNT, levelTypeCounts[i].ToString());
				
				LogEvent(LABEL_SESSION_TYPEPLAYCOUNT + LABEL_DELIMETER + Level_MakePackName((LevelType)i), parameters);
			}
			
			// With a recorded outcome, reports the last finished level next to the level tracked
			// at exit (ExitLevel) and its outcome counters; with None only Time is sent.
			if(sessionLastLevelState != AnalyticsLastLevelState.None)
			{
				parameters.Clear();
				
				parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
				parameters.Add(PARAM_NAME, Level_MakeName(sessionLastLevelID, sessionLastLevelType));
				parameters.Add(PARAM_TYPE, LEVEL_TYPE_NAMES[(int)sessionLastLevelType]);
				parameters.Add(PARAM_EXITLEVEL, Level_MakeName(levelID, levelType));
				parameters.Add(PARAM_FAIL, levelFails.ToString());
				parameters.Add(PARAM_SUCCESS, levelSuccess.ToString());
				parameters.Add(PARAM_RESTART, levelRestarts.ToString());				
				parameters.Add(PARAM_END, LEVEL_END_NAMES[(int)sessionLastLevelEnd]);
				
				LogEvent(LABEL_SESSION_LASTLEVEL + LABEL_DELIMETER + SESSION_LASTLEVELSTATUS[(int)sessionLastLevelState], parameters);
			} else
			{
				parameters.Clear();
				parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
				
				LogEvent(LABEL_SESSION_LASTLEVEL + LABEL_DELIMETER + SESSION_LASTLEVELSTATUS[(int)sessionLastLevelState], parameters);
			}
			
			// post meta data
			Metadata_Log();
			
			// Queued events are flushed up to the size budget before onEndSession; any left over
			// stay queued for later Update calls.
			Stack_FlushAllSafely();
			
			FlurryAndroid.onEndSession();
			running = false;
		}
	}
	
	/// <summary>
	/// Stored total from the profile plus seconds in the current session.
	/// </summary>
	public static float Session_GetTotalPlayTime()
	{
		return Managers.Profile.Analytics_TotalTime() + Util_SafeDeltaTime(sessionTimeStart);
	}
	
	/// <summary>
	/// Captures the starting totals once per session; -1 in either field means they have not been
	/// read yet.
	/// </summary>
	private static void Session_SetTotalCounts()
	{
		if(sessionStartStars == -1 || sessionStartMedals == -1)
		{
			sessionStartStars = Managers.Profile.GetTotalStarsEarned();
			sessionStartMedals = Managers.Profile.GetTotalMedalsEarned();	
		}
	}
	#endregion

	#region Metadata Events
	public static void Metadata_Log()
	{
		string channel = string.Empty;
		// Maps the build target to a channel name; some targets share a value, and any target
		// without a case is reported as "PC".
		switch(BuildSettings.BuildTarget)
		{
			case HVBuildTarget.iPhone:
			case HVBuildTarget.iOSUniversal:
				channel = VALUE_META_CHANNEL_APPLE;
			break;
			
			case HVBuildTarget.SkyNet:
				channel = VALUE_META_CHANNEL_SKYNET;
			break;
			
			case HVBuildTarget.Android:
				channel = VALUE_META_CHANNEL_GOOGLE;
			break;
			
			case HVBuildTarget.Nook:
				channel = VALUE_META_CHANNEL_NOOK;
			break;
			
			case HVBuildTarget.Amazon:
				channel = VALUE_META_CHANNEL_AMAZON;
			break;
			
			case HVBuildTarget.Mobiroo:
				channel = VALUE_META_CHANNEL_MOBIROO;
			break;
			
			case HVBuildTarget.SamsungAndroid:
				channel = VALUE_META_CHANNEL_SAMSUNG;
			break;
			
			case HVBuildTarget.Fuhu:
				channel = VALUE_META_CHANNEL_FUHU;
			break;
			
			case HVBuildTarget.ChinaMobile:
				channel = VALUE_META_CHANNEL_CHINAMOBILE;
			break;
			
			case HVBuildTarget.Incross:
				channel = VALUE_META_CHANNEL_INCROSS;
			break;
			
			case HVBuildTarget.TMobile:
				channel = VALUE_META_CHANNEL_TMOBILE;
			break;
			
			case HVBuildTarget.HumbleBundle:
				channel = VALUE_META_CHANNEL_HUMBLE;
			break;
			
			case HVBuildTarget.ToysRUs:
				channel = VALUE_META_CHANNEL_TOYSRUS;
			break;			
			
			default:
				channel = "PC";
			break;
		}
		// Purchase type is the build variant's enum name; language name is empty when none is set.
		string purchaseType = BuildSettings.BuildVariant.ToString();
		string currentLanguage = (LanguageManager.language != null) ? LanguageManager.language.name : string.Empty;
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(PARAM_META_CHANNEL, channel);
		parameters.Add(PARAM_META_PURCHASETYPE, purchaseType);
		parameters.Add(PARAM_META_LANGUAGE, currentLanguage);
		
		LogEvent(LABEL_META, parameters);
	}
	#endregion
	
	#region State Events : Call from state mach enter and exit
	public static void State_Set(AnalyticsState pState)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// Runs before the change test, so even a call with the current state captures the
		// session's starting totals.
		Session_SetTotalCounts();
		
		// Calling with the current state logs nothing and keeps the state timers.
		if(state != pState)
		{
			// if actively playing and ending state then end last level
			if(state == AnalyticsState.Level)
			{
				Level_Quit(pState);
			}
			
			float sessionTime = Util_SafeDeltaTime(stateTimeStart);
			int framesCount = Time.frameCount - stateFramesStart;
			// Average frames per second in the state being left, e.g. 600 frames over 10 s gives
			// 60.
			int fps = (int)System.Math.Round((float)framesCount/sessionTime);
			
			parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
			parameters.Add(PARAM_FPS, fps.ToString());
				
			// Exit event for the old state, then an enter event whose From parameter names the old
			// state.
			LogEvent(LABEL_STATE_EXIT + LABEL_DELIMETER + STATE_NAMES[(int)state], parameters);
				
			parameters.Clear();
			parameters.Add(PARAM_FROM, STATE_NAMES[(int)state]);
			LogEvent(LABEL_STATE_ENTER + LABEL_DELIMETER + STATE_NAMES[(int)pState], parameters);
			
			// statePrevious keeps the state just left so Event_App_Resume can return to it.
			statePrevious = state;
			state = pState;
			stateTimeStart = System.DateTime.Now;
			stateFramesStart = Time.frameCount;
		}
	}
	#endregion

#region Level Events : Call from Level Manager (as state) or Logic
	
	/// <summary>
	/// Pack name plus a three-digit index: for a type whose integer value is 2 and index 7,
	/// Level_MakePackName gives "02 PUZ" and D3 padding gives "02 PUZ 007".
	/// </summary>
	public static string Level_MakeName(int pLevelIndex, LevelType pType)
	{
		string levelName = string.Empty;
		levelName = Level_MakePackName(pType);
		levelName += " " +  pLevelIndex.ToString("D3");
		return levelName;
	}
	
	/// <summary>
	/// Two-digit type number plus abbreviation, with or without a space, e.g. "02 PUZ" or "02PUZ".
	/// </summary>
	public static string Level_MakePackName(LevelType pType, bool includeSpace = true)
	{
		if(includeSpace)
		{
			return ((int)pType).ToString("D2") + " " + LEVEL_TYPE_ABBREVIATIONS[(int)pType];
		} else
		{
			return ((int)pType).ToString("D2") + LEVEL_TYPE_ABBREVIATIONS[(int)pType];
		}
	}
	
	public static void Level_Start(ShiftData pShiftData, LevelType pType)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Same index and type as the tracked level means a re-start of that level: counters and
		// baselines are kept, and only the start event and the level-session timers below run
		// again.
		if(levelID == pShiftData.index && levelType == pType)
		{
			// Level_Start is called only when level manager LevelState is shut off by low memory
			// instead of creating duplicate events we check if the level index and level type are the same
			// when using low memory these stats that just track app suspend events instead
		} else
		// normal case when user starts a level
		{
			// auto end the level when changed to different level without completion, unless it has already ended
			if(levelID >= 0 && !levelEnded)
			{
				Level_End(AnalyticsLevelEnd.NextLevel, AnalyticsLevelEndType.Normal);
			}

			levelFails = 0;
			levelRestarts = 0;
			levelSuccess = 0;

			levelID = pShiftData.index;
			// Remembered for Level_Resume.
			levelIDPrevious = levelID;
			levelType = pType;
			levelTimeStart = System.DateTime.Now;
			levelFramesStart = Time.frameCount;
			
			// Baselines from the level's saved data; the Last values start equal to them so
			// Level_End has values even if no Level_Finish happens.
			levelScoreStart = pShiftData.highScore;
			levelStarsStart = pShiftData.starsEarned;
			levelMedalsStart = pShiftData.GetMedals();
			
			levelStarsLast = levelStarsStart;
			levelScoreLast = levelScoreStart;
			levelMedalsLast = levelMedalsStart;
		}
		
		// The start event is logged on both paths using the stored baselines.
		parameters.Add(PARAM_HIGHSCORE, levelScoreStart.ToString());
		parameters.Add(PARAM_STARS, levelStarsStart.ToString());
		parameters.Add(PARAM_MEDALS, levelMedalsStart.ToString());
		LogEvent(LABEL_LEVEL_START + LABEL_DELIMETER + Level_MakeName(levelID, levelType), parameters);
		
		// Opens the on-screen level session; the type play count rises on every call, including
		// the re-start path.
		levelSessionActive = true;
		levelEnded = false;
		levelTypeCounts[(int)levelType]++;
		levelSessionTimeStart = System.DateTime.Now;
		levelSessionFramesStart = Time.frameCount;
	}
		
	/// <summary>
	/// Restores levelID from levelIDPrevious and restarts both level timers, carrying the last
	/// finished results over as new baselines; no event is logged. Event_App_Resume calls it when
	/// the resumed state is Level.
	/// </summary>
	public static void Level_Resume()
	{
		levelID = levelIDPrevious;
		levelTimeStart = System.DateTime.Now;
		levelFramesStart = Time.frameCount;
				
		levelStarsStart = levelStarsLast;
		levelScoreStart = levelScoreLast;
		levelMedalsStart = levelMedalsLast;
		levelEnded = false;
				
		levelSessionTimeStart = System.DateTime.Now;
		levelSessionFramesStart = Time.frameCount;
	}
	
	public static void Level_Finish(ShiftData pShiftData, LevelFailType pFail, int pScore, int pStars, int pMedals, int pItemsBroken, string pBrokenItemList)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// Closes the on-screen level session, so a later Level_Quit reports LevelSelect rather
		// than InPlay.
		levelSessionActive = false;
		
		// Measured from levelSessionTimeStart, so it covers this attempt only, while Level_End
		// covers the whole level.
		float sessionTime = Util_SafeDeltaTime(levelSessionTimeStart);
		int framesCount = Time.frameCount - levelSessionFramesStart;
		int fps = (int)System.Math.Round((float)framesCount/sessionTime);

		parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
		parameters.Add(PARAM_FPS, fps.ToString());
				
		parameters.Add(PARAM_SCORE, pScore.ToString());
		parameters.Add(PARAM_STARS, pStars.ToString());
		parameters.Add(PARAM_MEDALS, pMedals.ToString());
		
		parameters.Add(PARAM_BROKEN, pItemsBroken.ToString());
		parameters.Add(PARAM_MOSTBROKEN, pBrokenItemList);
		
		// LevelFailType.None counts as success; any other value adds FailedBy from
		// FAIL_TYPE_NAMES.
		if(pFail == LevelFailType.None)
		{
			levelSuccess++;
			LogEvent(LABEL_LEVEL_SUCCESS + LABEL_DELIMETER + Level_MakeName(levelID, levelType), parameters);
			sessionLastLevelState = AnalyticsLastLevelState.Success;
		} else
		{
			levelFails++;
			parameters.Add(PARAM_FAILTYPE, FAIL_TYPE_NAMES[(int)pFail]);
			LogEvent(LABEL_LEVEL_FAIL + LABEL_DELIMETER + Level_MakeName(levelID, levelType), parameters);
			sessionLastLevelState = AnalyticsLastLevelState.Failure;
		}
		
		// Recorded for the Session : Last Level event.
		sessionLastLevelID = levelID;
		sessionLastLevelType = levelType;
		
		// Completion Threshold logging
		if(pShiftData.successfulPlaythroughs == 0 && pFail == LevelFailType.None)
		{
			int completion = Managers.Profile.GetCompleted();
			for(int i = 0; i < COMPLETED_THRESHOLDS.Length; i++)
			{
				if(COMPLETED_THRESHOLDS[i] == completion)
				{
					Level_LevelCompletionThreshold(COMPLETED_THRESHOLDS[i]);
				} 
			}
		}
		
		// Latest results become what Level_End reports and what Level_Resume uses as baselines.
		levelStarsLast = pStars;
		levelScoreLast = pScore;
		levelMedalsLast = pMedals;
	}
	
	private static void Level_End(AnalyticsLevelEnd pEndBy, AnalyticsLevelEndType pEndType)
	{
		// totaled metrics
		Dictionary<string, string> parameters = new Dictionary<string, string>();		
		
		// Measured from levelTimeStart, so it spans the whole level across retries rather than the
		// on-screen stretch Level_Finish measures.
		float sessionTime = Util_SafeDeltaTime(levelTimeStart);
		int framesCount = Time.frameCount - levelFramesStart;
		int fps = (int)System.Math.Round((float)framesCount/sessionTime);
		
		parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
		parameters.Add(PARAM_FPS, fps.ToString());
		
		parameters.Add(PARAM_SCORE, levelScoreLast.ToString());
		parameters.Add(PARAM_STARS, levelStarsLast.ToString());
		parameters.Add(PARAM_MEDALS, levelMedalsLast.ToString());
		
		parameters.Add(PARAM_FAIL, levelFails.ToString());
		parameters.Add(PARAM_SUCCESS, levelSuccess.ToString());
		parameters.Add(PARAM_RESTART, levelRestarts.ToString());
		
		// End and EndType are enum names, e.g. "NextLevel" and "QuitApp".
		parameters.Add(PARAM_END, pEndBy.ToString());
		parameters.Add(PARAM_ENDTYPE, pEndType.ToString());
		
		LogEvent(LABEL_LEVEL_END + LABEL_DELIMETER + Level_MakeName(levelID, levelType), parameters);
		
		// Adds the level's seconds to its type total, reported per type by Session_Stop.
		levelTypeTimes[(int)levelType] += sessionTime;
		
		// Marks the level ended so Level_Start does not end it again.
		sessionLastLevelEnd = pEndBy;
		levelEnded = true;
	}
	
	private static void Level_Quit(AnalyticsState pToState)
	{
		// Defaults to LevelSelect; if the level is still on screen (no Level_Finish since
		// Level_Start) the end is InPlay. Entering Quit or Suspend sets QuitApp or SuspendApp, and
		// any other state gives Normal.
		AnalyticsLevelEnd endBy = AnalyticsLevelEnd.LevelSelect;
		AnalyticsLevelEndType endType = AnalyticsLevelEndType.Normal;
		if(levelSessionActive)
		{
			endBy = AnalyticsLevelEnd.InPlay;
		}
		switch(pToState)
		{
			case AnalyticsState.Quit:
				endType = AnalyticsLevelEndType.QuitApp;
			break;
			
			case AnalyticsState.Suspend:
				endType = AnalyticsLevelEndType.SuspendApp;
			break;
			
			default:
				endType = AnalyticsLevelEndType.Normal;
			break;
		}
		Level_End(endBy, endType);
	}
	
	/// <summary>
	/// Logs current profile totals under a name carrying the threshold number.
	/// </summary>
	private static void Level_LevelCompletionThreshold(int pThreshold)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
			
		parameters.Add(PARAM_TOTALMEDALS, Managers.Profile.GetTotalMedalsEarned().ToString());
		parameters.Add(PARAM_TOTALSTARS, Managers.Profile.GetTotalStarsEarned().ToString());
		
		LogEvent(LABEL_LEVEL_THRESHOLD + pThreshold.ToString(), parameters);
	}
	#endregion
	
	#region UI Button Events
	/// <summary>
	/// Logs the button's name with seconds since session start, e.g. "Button : Level Pause
	/// Restart".
	/// </summary>
	public static void ButtonEvent_Set(AnalyticsButtonEvent oEvent)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		float sessionTime = Util_SafeDeltaTime(sessionTimeStart);
		
		parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
		
		LogEvent(LABEL_BUTTONEVENT + LABEL_DELIMETER + BUTTON_EVENT_NAMES[(int)oEvent], parameters);
	}
	#endregion
		
	#region Lite Events
	
	/// <summary>
	/// All lite events share one name, with the variant carried in the Type parameter.
	/// </summary>
	public static void Lite_Set(AnalyticsLite oEvent)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
			
		parameters.Add(PARAM_TYPE, LITE_NAMES[(int)oEvent]);
		
		LogEvent(LABEL_LITE, parameters);
	}
	
	#endregion
	
	#region Pop-Up Events
	
	/// <summary>
	/// Log pop up reward event
	/// </summary>
	public static void PopUp_Reward_Event(int pPackID, AnalyticsPopUpRewardButtonEvent pEvent)
	{
		// -1 as the level makes the event name use only the pack name.
		PopUp_Reward_Event(pPackID, -1, pEvent);
	}
	
	public static void PopUp_Reward_Event(int pPackID, int pLevelID, AnalyticsPopUpRewardButtonEvent pEvent)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// The pack id is cast to LevelType, so pack ids must match LevelType values; a
		// non-negative level gives e.g. "02 PUZ 007", otherwise "02 PUZ".
		string levelName = (pLevelID >= 0) ? Level_MakeName(pLevelID, (LevelType)pPackID) : Level_MakePackName((LevelType)pPackID);
		
		float sessionTime = Util_SafeDeltaTime(sessionTimeStart);
		
		parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
		parameters.Add(PARAM_ACTION, POPUP_REWARD_BUTTONEVENT_NAMES[(int)pEvent]);
		parameters.Add(PARAM_TOTALSTARS, Managers.Profile.GetTotalStarsEarned().ToString());
		parameters.Add(PARAM_TOTALMEDALS, Managers.Profile.GetTotalMedalsEarned().ToString());
		// Name and Type describe the tracked level, which can differ from the pack named in the
		// event label.
		parameters.Add(PARAM_NAME, Level_MakeName(levelID, levelType));
		parameters.Add(PARAM_TYPE, LEVEL_TYPE_NAMES[(int)levelType]);
			
		// Two events are logged: this one carries the action as a parameter, the next appends it
		// to the name so each action has its own event.
		LogEvent(LABEL_POPUP_REWARD + LABEL_DELIMETER + levelName, parameters);
			
		parameters.Clear();
				
		parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
		parameters.Add(PARAM_TOTALSTARS, Managers.Profile.GetTotalStarsEarned().ToString());
		parameters.Add(PARAM_TOTALMEDALS, Managers.Profile.GetTotalMedalsEarned().ToString());
		parameters.Add(PARAM_NAME, Level_MakeName(levelID, levelType));
		parameters.Add(PARAM_TYPE, LEVEL_TYPE_NAMES[(int)levelType]);
			
		LogEvent(LABEL_POPUP_REWARD + LABEL_DELIMETER + levelName + LABEL_DELIMETER + POPUP_REWARD_BUTTONEVENT_NAMES[(int)pEvent], parameters);
	}
	
	/// <summary>
	/// Log pop up rate event
	/// </summary>
	/// <param name="pEvent">
	/// What button was clicked
	/// </param>
	/// <param name="pState">
	/// State original, or changed by an action
	/// </param>
	public static void PopUp_Rate_Event(AnalyticsPopUpRateButtonEvent pEvent, RatingManager.RatingTrigger pTrigger, RatingManager.RatingState pState)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		float sessionTime = Util_SafeDeltaTime(sessionTimeStart);
		
		parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
		// State and trigger names come from the RatingManager enums' integer values.
		parameters.Add(PARAM_STATE, POPUP_RATE_STATE_NAMES[(int)pState]);
		parameters.Add(PARAM_CONDITION, POPUP_RATE_TRIGGER_NAMES[(int)pTrigger]);
		parameters.Add(PARAM_NAME, Level_MakeName(levelID, levelType));
		parameters.Add(PARAM_TYPE, LEVEL_TYPE_NAMES[(int)levelType]);
		parameters.Add(PARAM_SESSION_LAUNCHCOUNT, Managers.Profile.Analytics_LaunchCount().ToString());
			
		LogEvent(LABEL_POPUP_RATE + LABEL_DELIMETER + POPUP_RATE_BUTTONEVENT_NAMES[(int)pEvent], parameters);
	}
	#endregion
	
	#region Level Pack Events : Call from DesignMode script
	
	public static void LevelPackEvent_Set(string pPackName)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		float sessionTime = Util_SafeDeltaTime(sessionTimeStart);
		
		parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
		
		// Name built inline as "Level Pack : Open : " plus the given pack name.
		LogEvent(LABEL_LEVELPACKEVENT + " : Open : " + pPackName, parameters);
	}
	
	public static void LevelPackEvent_Scan()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// Only the first call in a session logs.
		if(!levelPackScanned)
		{
			float sessionTime = Util_SafeDeltaTime(sessionTimeStart);
				
			parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
			
			LogEvent(LABEL_LEVELPACKEVENT_SCAN, parameters);
			
			levelPackScanned = true;
		}
	}
	
	public static void LevelPackEvent_Unlock(string pPackName)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		float sessionTime = Util_SafeDeltaTime(sessionTimeStart);
		
		parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
		parameters.Add(PARAM_TOTALSTARS, Managers.Profile.GetTotalStarsEarned().ToString());
		parameters.Add(PARAM_TOTALMEDALS, Managers.Profile.GetTotalMedalsEarned().ToString());
		parameters.Add(PARAM_SESSION_LAUNCHCOUNT, Managers.Profile.Analytics_LaunchCount().ToString());
		
		// Name is "Level Pack : Unlock : " plus the given pack name.
		LogEvent(LABEL_LEVELPACKEVENT_UNLOCK + " : " + pPackName, parameters);
	}

	public static void LevelPackEvent_Finish(LevelType pLevelType, ShiftPack pLevelPack)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();

		parameters.Add(PARAM_TOTALSTARS, Managers.Profile.GetTotalStarsEarned().ToString());
		parameters.Add(PARAM_TOTALMEDALS, Managers.Profile.GetTotalMedalsEarned().ToString());
		parameters.Add(PARAM_STARS, pLevelPack.GetStarsEarned().ToString());
		parameters.Add(PARAM_MEDALS, pLevelPack.GetMedalsEarned().ToString());
		parameters.Add(PARAM_COMPLETE, pLevelPack.GetComplete().ToString());
		parameters.Add(PARAM_SESSION_LAUNCHCOUNT, Managers.Profile.Analytics_LaunchCount().ToString());
		
		// Name uses the code from Level_MakePackName, e.g. "Level Pack : Finished : 02 PUZ", with
		// pack-level and profile-wide totals as parameters.
		LogEvent(LABEL_LEVELPACKEVENT_FINISHED + " : " + Level_MakePackName(pLevelType), parameters);
	}
	#endregion
	
	#region Achievement Event
	public static void Achievement_Event(string xKey)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
			
		float sessionTime = Util_SafeDeltaTime(sessionTimeStart);
		
		parameters.Add(PARAM_TIME, System.Math.Round(sessionTime).ToString());
		parameters.Add(PARAM_SESSION_LAUNCHCOUNT, Managers.Profile.Analytics_LaunchCount().ToString());

		// The achievement key is appended to the name, giving one event per key.
		LogEvent(LABEL_ACHIEVEMENT + LABEL_DELIMETER + xKey, parameters);
	}
	#endregion
	
	#region Facebook
	
	public static void Facebook_Login(AnalyticsLevelScreen pScreen)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add(PARAM_SCREEN, pScreen.ToString());
		
		LogEvent(LABEL_FACEBOOK_LOGIN, parameters);
	}
	
	public static void Facebook_Logout(AnalyticsLevelScreen pScreen)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add(PARAM_SCREEN, pScreen.ToString());
		
		LogEvent(LABEL_FACEBOOK_LOGOUT, parameters);
	}
	
	public static void Facebook_Invite()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// Logged with an empty parameter dictionary, so it goes through the queue like the others.
		LogEvent(LABEL_FACEBOOK_INVITE, parameters);
	}
	#endregion
	
	#region Frenzy Monitor
	public static void Powerup_Used(string pName)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add(PARAM_NAME, pName);
		
		LogEvent(LABEL_FRENZY_POWERUPS, parameters);
	}
	public static void Frenzy_Tutorial_Welcome()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		LogEvent(LABEL_FRENZY_TUTORIAL_WELCOME, parameters);
	}
	
	public static void Frenzy_Tutorial_Multiplier()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		LogEvent(LABEL_FRENZY_TUTORIAL_MULTIPLIER, parameters);
	}
	
	public static void Frenzy_Tutorial_Coins(int pCoinsForStars, int pCoinsForMedals)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add(PARAM_GOLDFORSTARS, pCoinsForStars.ToString());
		parameters.Add(PARAM_GOLDFORMEDALS, pCoinsForMedals.ToString());
		
		LogEvent(LABEL_FRENZY_TUTORIAL_COINS, parameters);
	}
	
	public static void Frenzy_Tutorial_Button(AnalyticsLevelScreen pScreen)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add(PARAM_SCREEN, pScreen.ToString());
		
		LogEvent(LABEL_FRENZY_TUTORIAL_BUTTON, parameters);
	}
	
	public static void Frenzy_Level_End(int pScore, int pGold, Dictionary<string, int> pPowerupCounts)
	{
		// Score buckets are tested from the top with strict greater-than, e.g. 5,000,000 is not
		// over 5M so it falls into "4M - 5M", and 500,000 or less gives "Under 500K".
		string scoreEvent = LABEL_FRENZY_SCORE_0K;
		if(pScore > 6000000)
		{
			scoreEvent = LABEL_FRENZY_SCORE_6M;
		} else if(pScore > 5000000)
		{
			scoreEvent = LABEL_FRENZY_SCORE_5M;
		} else if(pScore > 4000000)
		{
			scoreEvent = LABEL_FRENZY_SCORE_4M;
		} else if(pScore > 3000000)
		{
			scoreEvent = LABEL_FRENZY_SCORE_3M;
		} else if(pScore > 2000000)
		{
			scoreEvent = LABEL_FRENZY_SCORE_2M;
		} else if(pScore > 1000000)
		{
			scoreEvent = LABEL_FRENZY_SCORE_1M;
		} else if(pScore > 500000)
		{
			scoreEvent = LABEL_FRENZY_SCORE_500K;
		}
		// Sends the power-up counts under the score bucket name, then under the gold bucket name,
		// then a summary event whose parameters are the two bucket labels.
		Frenzy_Score(scoreEvent, pPowerupCounts);
		
		// Gold follows the same pattern: 3000 gives "2K - 3K", and 1000 or less gives "Under 1K".
		string goldEvent = LABEL_FRENZY_GOLD_0K;
		if(pGold > 3000)
		{
			goldEvent = LABEL_FRENZY_GOLD_3K;
		} else if(pGold > 2000)
		{
			goldEvent = LABEL_FRENZY_GOLD_2K;
		} else if(pGold > 1000)
		{
			goldEvent = LABEL_FRENZY_GOLD_1K;
		}
		Frenzy_Gold(goldEvent, pPowerupCounts);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add(PARAM_SCORE, scoreEvent);
		parameters.Add(PARAM_GOLD, goldEvent);
		
		LogEvent(LABEL_FRENZY_ENDLEVEL, parameters);
	}
	
	private static void Frenzy_Score(string pEventLabel, Dictionary<string, int> pPowerupCounts)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		// Each power-up name becomes a parameter with its count as text.
		foreach(KeyValuePair<string, int> kvp in pPowerupCounts)
		{
			parameters.Add(kvp.Key, kvp.Value.ToString());
		}
		
		LogEvent(pEventLabel, parameters);
	}
	
	private static void Frenzy_Gold(string pEventLabel, Dictionary<string, int> pPowerupCounts)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		foreach(KeyValuePair<string, int> kvp in pPowerupCounts)
		{
			// Same copy as Frenzy_Score, under the gold bucket name.
			parameters.Add(kvp.Key, kvp.Value.ToString());
		}
		
		LogEvent(pEventLabel, parameters);
	}
	#endregion
	
	#region Frenzy Upsell
	public static void Frenzy_Upsell_Open(int pCoinCount)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(PARAM_GOLD, pCoinCount.ToString());
		LogEvent(LABEL_FRENZY_UPSELL, parameters);
	}
	
	public static void Frenzy_Upsell_Item(string pItemName)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add(PARAM_NAME, pItemName);
		LogEvent(LABEL_FRENZY_UPSELL_ITEM, parameters);
	}
	#endregion
	
	#region Utility
	/// <summary>
	/// Joins entries as "key=value" separated by commas in the dictionary's enumeration order, e.g.
	/// Time 5 and FPS 60 give "Time=5, FPS=60".
	/// </summary>
	private static string Util_RenderDictionary(Dictionary<string, string> pParams)
	{
		List<string> parts = new List<string>();
		
		foreach(KeyValuePair<string, string> kvp in pParams)
		{
			parts.Add(kvp.Key + "=" + kvp.Value);
		}
		
		return string.Join(", ", parts.ToArray());
	}
	
	/// <summary>
	/// Calculate time from oTime to now, clamped to zero
	/// when actual time is negative (user changed time on device or something)
	/// </summary>
	/// <returns>
	/// The time since in seconds.
	/// </returns>
	/// <param name='oTime'>
	/// System.DateTime of the start time
	/// </param>
	private static float Util_SafeDeltaTime(System.DateTime oTime)
	{
		// e.g. a start time 3 s in the future gives 0 instead of -3.
		return Mathf.Max((float)(System.DateTime.Now.Subtract(oTime)).TotalSeconds, 0);
	}
	#endregion
	
	#region App Events
	public static void Event_App_Suspend()
	{
		// The state change comes first so a running level and the current state are closed and
		// queued before Session_Stop builds its summary, flushes and ends the session.
		State_Set(AnalyticsState.Suspend);
		Session_Stop(AnalyticsSessionEndType.Suspend);
	}
	
	public static void Event_App_Resume()
	{
		// Reopens the session, then returns to the state held before the suspend, which
		// State_Set(Suspend) stored in statePrevious. The level was ended on suspend, so
		// Level_Resume restores its identity and timers instead of starting a new level.
		Session_Start();
		State_Set(statePrevious);
		
		// account for low memory resume, needs to resume play so no new level is started
		if(state == AnalyticsState.Level)
		Level_Resume();
	}
	
	public static void Event_App_Quit()
	{
		// Same order as a suspend: close the state and any level first, then emit the summary and
		// end the session.
		State_Set(AnalyticsState.Quit);
		Session_Stop(AnalyticsSessionEndType.Quit);
	}
	#endregion
}
