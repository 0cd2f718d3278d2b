/*
 * Tracks whether the player got the app for free and how many levels they have won this session,
 * and gates a cross-promotion on both plus a 24-hour cool-down. Init must run first: it fixes
 * gotAppForFree from the profile and stores it, and ShouldDisplayPromotion reads it.
 * Event_Level_Success and Event_App_Suspend maintain the session counter. DisplayPromotion stamps
 * the display time and clears the counter whenever all checks pass.
 */
using System;

public class IddictionManager
{
    private const string APP_ID = "YOUR_APP_ID";
    private const string APP_SECRET = "YOUR_APP_SECRET";
    private const float HOURS_BETWEEN_DISPLAY = 24;
    private const int LEVELS_COMPLETED = 4;
    /// <summary>
    /// Stays false until Init sets it.
    /// </summary>
    private static bool gotAppForFree = false;
    /// <summary>
    /// Kept only in memory and zeroed on every suspend, so the required levels must all be won in
    /// one session.
    /// </summary>
    private static int levelsCompletedSuccessfully = 0;
    
    /// =======================================================================    
    /// 
    /// ============================INIT=======================================
    /// 
    /// =======================================================================
    public static void Init()
    {  
        //////////////////////////////////////////////////////////////////////
        // determine if we're using free or paid version
        // check how many sessions have been played
            // if there are none, player has downloaded our free app
        //////////////////////////////////////////////////////////////////////
        
        if (!Managers.Profile.Iddiction_GotForFree_HasKey())
        {
            // available after 1st launch            
            if (Managers.Profile.Analytics_LaunchCount() > 0)
            {
                // not free version
                gotAppForFree = false;
            }
            else
            {                
                // No stored flag and a launch count of 0 means this is the first launch, which is
                // counted as a free install.
                gotAppForFree = true;
            }
            // The answer is stored once, so later launches, when the launch count is above 0, keep
            // the first result.
            Managers.Profile.Iddiction_GotForFree_Set(gotAppForFree);
        }
        else
        {
            gotAppForFree = Managers.Profile.Iddiction_GotForFree_Get();
        }
        
        if (gotAppForFree)
        {
        }
    }
    
    /// =======================================================================    
    /// 
    /// ============================PUBLIC=====================================
    /// 
    /// =======================================================================
    public static void DisplayPromotion()
    {
        if (ShouldDisplayPromotion())
        {
            // The time is stamped and the counter zeroed together, so another display needs both a
            // fresh 24 hours and LEVELS_COMPLETED more wins.
            Managers.Profile.Iddiction_LastDisplayTime_Set(DateTime.Now);
            levelsCompletedSuccessfully = 0;
        }
    }
    
    public static void Event_Level_Success()
    {
        levelsCompletedSuccessfully++;
    }    
    public static void Event_App_Suspend()
    {
        levelsCompletedSuccessfully = 0;
    }
    
    /// =======================================================================    
    /// 
    /// ============================PRIVATE====================================
    /// 
    /// =======================================================================    
    private static bool ShouldDisplayPromotion()
    {
        // Starts true, and each check can only clear it, so all three must pass. Example: a free
        // install with 4 wins this session, last shown 30 hours ago, gives true; with only 3 wins
        // it gives false.
        bool showDisplay = true;
        
        //////////////////////////////////////////////////////////////////////
        // only players who got the app for free
        //////////////////////////////////////////////////////////////////////
        {
            if (!gotAppForFree)
            {
                showDisplay = false;
            }
        }
        
        //////////////////////////////////////////////////////////////////////
        // player has to complete a number of levels this session
        //////////////////////////////////////////////////////////////////////
        if (levelsCompletedSuccessfully < LEVELS_COMPLETED)
        {
            showDisplay = false;
        }
        
        //////////////////////////////////////////////////////////////////////
        // timeout: only display the overlay if it's more than 24 hours away
        //////////////////////////////////////////////////////////////////////
        if (HoursSinceLastDisplay() < HOURS_BETWEEN_DISPLAY)
        {
            // The cool-down blocks only when the stored time's year is after 2000, so a stored
            // time with an earlier year never blocks.
            if (Managers.Profile.Iddiction_LastDisplayTime_Get().Year > 2000)
            {
                showDisplay = false;
            }
        }
        
        return showDisplay;
    }
    
    private static float HoursSinceLastDisplay()
    {
        DateTime lastDisplayTime = Managers.Profile.Iddiction_LastDisplayTime_Get();
        // Uses the local clock. If the clock moves back, the result is negative, which counts as
        // under 24 hours.
        return (float)DateTime.Now.Subtract(lastDisplayTime).TotalHours;
    }
}
