/*
 * Decides when to ask the player to rate the game and shows that request through PopupManager.
 * Process is called with the outcome of a level. It passes only when no request was shown yet this
 * session, the build target is not excluded, enough play time has passed since the last request,
 * the level hit the star threshold or a gold medal, and a session, time or pack-unlock condition
 * holds. Thresholds come from STATE_PROFILES by build variant and stored rating state. Show
 * records the player's answer in the profile, and Launch opens the store page for the current
 * build target.
 */
using UnityEngine;

//-------------------------------------------------------------

public class RatingManager
{
  // flags
  static bool conditionSession = false;
  static bool conditionTime = false;  
  static bool conditionUnlock = false;

  public enum RatingTrigger { Session, Time, Unlock }
  public static bool DEBUG = false;
  /// <summary>
  /// Set when a request is shown and cleared by Event_Session_Start, which limits Process to one
  /// request per session.
  /// </summary>
  static bool sessionHasShown = false;

  /// <summary>
  /// Rows are the variant (0 full, 1 Lite) and columns the RatingState value. minTime and interval
  /// are multiplied by 60*60 before being compared with play time. For example, a full build in the
  /// Later state needs more than 7200 (minTime 2), then 16 launches or 14400 (interval 4) since the
  /// last request.
  /// </summary>
  static readonly RatingProfile[,] STATE_PROFILES = new RatingProfile[,] 
  { 
    { new RatingProfile( 8, 2f, 1f), new RatingProfile(16, 4f, 2f), new RatingProfile(32, 8f, 1f) },
    { new RatingProfile(0, 0.5f, 0.5f), new RatingProfile(0, 1.0f, 1.0f), new RatingProfile(0, 3.0f, 3f) }
  };

  /// <summary>
  /// Order matters: the value is cast to int to pick a STATE_PROFILES column and to form the
  /// divisor for the message index.
  /// </summary>
  public enum RatingState { Virgin, Later, Rated };
  
  public struct RatingProfile
  {
    public int sessions;
    public float interval;
    public float minTime;
    //-------------------------------------------------------------
    public RatingProfile( int pSessions, float pInterval, float pMinTime )
    {
      sessions = pSessions;
      interval = pInterval;
      minTime = pMinTime;
    }
  };

  public struct RatingText
  {
    public string title;
    public string message;
    //-------------------------------------------------------------
    public RatingText( string pTitle, string pMessage )
    {
      title = pTitle;
      message = pMessage;
    }
  };

  static RatingText[] TEXT = new RatingText[]
  {
    new RatingText( "Rating.Message0.Title", "Rating.Message0.Body" ),
    new RatingText( "Rating.Message1.Title", "Rating.Message1.Body" ),
    new RatingText( "Rating.Message2.Title", "Rating.Message2.Body" ),
  };

	//-------------------------------------------------------------

	public static bool Process( bool pStarThreshold, bool pEarnedGoldMedal, bool pUnlockedPack, System.Action<Popup> pClosedCallback = null )
	{
		bool popup_shown = false;
		RatingState state = Managers.Profile.Rating_State_Get();

    int variant = BuildSettings.BuildVariant == HVBuildVariant.Lite ? 1 : 0;

    if ( DEBUG ) Util.Log(">>> RATING : State=" + state.ToString() + ", Data={" + Managers.Profile.Analytics_LaunchCount() + " : " + Managers.Profile.Rating_LaunchCount_Get() + " : " + Managers.Profile.Rating_ShowCount_Get() + " : " + Managers.Profile.Rating_Time_Get() + " : " + AnalyticsManager.Session_GetTotalPlayTime() + " : " + pUnlockedPack + "}");

    // Play time gathered since the last request, because ResetAndSave stores the current total
    // whenever one is shown.
    float session_time = AnalyticsManager.Session_GetTotalPlayTime() - Managers.Profile.Rating_Time_Get();

    if ( !sessionHasShown && 
        BuildSettings.BuildTarget != HVBuildTarget.SkyNet && 
        BuildSettings.BuildTarget != HVBuildTarget.ChinaMobile && 
        BuildSettings.BuildTarget != HVBuildTarget.Fuhu && 
        BuildSettings.BuildTarget != HVBuildTarget.ToysRUs &&
        BuildSettings.BuildTarget != HVBuildTarget.Incross &&
        BuildSettings.BuildTarget != HVBuildTarget.HumbleBundle &&
        !(BuildSettings.BuildVariant == HVBuildVariant.Lite && BuildSettings.BuildTarget == HVBuildTarget.Nook) )
    {
      // DEBUG bypasses only the minimum play time; the later conditions still apply.
      if ( DEBUG || (session_time > (STATE_PROFILES[variant, (int)state].minTime * 60f * 60f) ) )
      {
        if ( pStarThreshold || pEarnedGoldMedal )
		    {

          int diff_launch = Managers.Profile.Analytics_LaunchCount() - Managers.Profile.Rating_LaunchCount_Get();
          conditionSession = diff_launch >= STATE_PROFILES[variant, (int)state].sessions;
          conditionTime = session_time >= (STATE_PROFILES[variant, (int)state].interval * 60f * 60f);
          // A pack unlock queued by an earlier call also satisfies this condition.
          conditionUnlock = pUnlockedPack || Managers.Profile.Rating_Queue_Get();

          if ( DEBUG ) Util.Log(">>> RATING : State=" + state.ToString() + ", Pack Unlock=" + conditionUnlock + ", Time Unlock=" + conditionTime + ", Launch Unlock=" + conditionSession );

          if ( conditionUnlock || conditionTime || conditionSession ) 
          {
            // A Rated player is only asked again when the stored rating version differs from the
            // current version number.
            if ( state == RatingState.Later || state == RatingState.Virgin || ( state == RatingState.Rated && Managers.Profile.Ratings_Version_Get() != Settings.Debug.versionNumber) )
            {
              // Don't show it if a pack unlock triggered it, wait until next gold medal to show the popup instead
              if ( pUnlockedPack )
              {
                Managers.Profile.Rating_Queue_Set(true);
              }
              else
              {
                // New version gets its own message, otherwise cycle messages by show count and state
                int message_index = ( Managers.Profile.Ratings_Version_Get() != Settings.Debug.versionNumber ) ? 2 : Managers.Profile.Rating_ShowCount_Get() % ((int)state + 1);

                // Stores the current play time and launch count and raises the show count, so the
                // next time and launch checks count from here.
                ResetAndSave();		 
                popup_shown = true;
                sessionHasShown = true;
                Show( pClosedCallback, message_index );
              }
            }
          }
		    }
      }
    }

		return popup_shown;
	}
	
	//-------------------------------------------------------------

	public static void Show( System.Action<Popup> pClosedCallback, int pMessageIndex )
	{
		// Captured before the popup opens, so the Later answer can keep an existing Rated state
		// instead of lowering it.
		RatingState old_state = Managers.Profile.Rating_State_Get();
		RatingText ratingText = TEXT[pMessageIndex];
		
		// The arguments line up so the right button reads Rate and runs the first delegate, the
		// left button reads Later and runs the second, and pClosedCallback is passed as the hidden
		// callback.
		PopupManager.PopUp_Show_Generic(
			string.Empty,
      Resources.Load("Common/Icons/ui_popup_icon_rate") as GameObject,
			Vector3.one, 
			Vector3.zero,
      LanguageManager.String_GetValue( ratingText.message ),
			LanguageManager.String_GetValue( "Rating.Button.Rate" ), 
			LanguageManager.String_GetValue( "Rating.Button.Later" ),
		  null,
		  null,
		  pClosedCallback,
			delegate( Popup pPopup )
			{
				// The reported trigger prefers session over time over unlock, using the flags left
				// by the last Process call.
				AnalyticsManager.PopUp_Rate_Event( AnalyticsManager.AnalyticsPopUpRateButtonEvent.Yes, conditionSession ? RatingTrigger.Session : (conditionTime ? RatingTrigger.Time : RatingTrigger.Unlock), Managers.Profile.Rating_State_Get() );
				Managers.Profile.Rating_State_Set(RatingState.Rated);
				Launch();				
			},
			delegate( Popup pPopup )
			{
				AnalyticsManager.PopUp_Rate_Event( AnalyticsManager.AnalyticsPopUpRateButtonEvent.Later, conditionSession ? RatingTrigger.Session : (conditionTime ? RatingTrigger.Time : RatingTrigger.Unlock), Managers.Profile.Rating_State_Get() );
				Managers.Profile.Rating_State_Set(old_state == RatingState.Rated ? RatingState.Rated : RatingState.Later);
			}
			);	
	}	
	
	//-------------------------------------------------------------

	static void Launch()
	{
    AchievementManager.instance.achGameRateTheGame.Increment(1);
		// Each listed build target opens its own store; any other target falls back to a store
		// address chosen by variant.
		switch(BuildSettings.BuildTarget)
		{
			case HVBuildTarget.Nook:				WWWManager.OpenNookStore();							break;
			case HVBuildTarget.SamsungAndroid:		WWWManager.OpenSamsungStore();						break;
			case HVBuildTarget.Amazon:				WWWManager.OpenStore(BuildSettings.BuildVariant == HVBuildVariant.Lite ? "http://www.amazon.com/gp/mas/dl/android?p=com.garsania.bagit.lite" : "http://www.amazon.com/gp/mas/dl/android?p=com.garsania.bagit");						break;
      case HVBuildTarget.TMobile: WWWManager.OpenTMobileStore(); break;
			default:								WWWManager.OpenURL(BuildSettings.BuildVariant == HVBuildVariant.Lite ? "market://details?id=com.garsania.bagit.lite" : "market://details?id=com.garsania.bagit");							break;
		}
	}
	
	//-------------------------------------------------------------

	static void ResetAndSave()
	{
		Managers.Profile.Rating_Set( AnalyticsManager.Session_GetTotalPlayTime(), Managers.Profile.Analytics_LaunchCount(), Managers.Profile.Rating_ShowCount_Get() + 1 );
	}

	public static void Event_Session_Start()
	{
		sessionHasShown = false;
	}
	
	public static void Event_Session_End()
	{
	}

}
