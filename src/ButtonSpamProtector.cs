/*
 * TimeCheck accepts a call only if more than the interval has passed since the previous call,
 * measured on the wall clock or in game time. Every call restarts the clock, even a rejected one,
 * so continuous spamming stays blocked. ResumeCheck passes once after construction and once after
 * each Event_Resume.
 */
using System;
using UnityEngine;

// This is used to protect against button spamming
// It's used because often we got cornercases where users were able to spam multiple buttons into pressing them several times.
// This could in some cases lead to issues where they would actually net gain, and therefore create havoc in the economy.
public class ButtonSpamProtector
{
	private float interval;
    public bool timeUseReal;
	
	// Two different clocks, that can be individually configured.
	private DateTime timeReal;
	private float timeGame;
    
    private int resumeCount = 1;
    
	public ButtonSpamProtector(float pInterval, bool pUseRealTime)
    {
		this.interval = pInterval;
        timeUseReal = pUseRealTime;
        
        if (timeUseReal)
        {
		    // A default DateTime lies far in the past, so the first real-time check passes. In
		    // game-time mode, the first check passes only after the interval has elapsed since
		    // construction.
		    timeReal = new DateTime();
        }
        else
        {
            timeGame = Time.time;
        }
	}
	
	public bool TimeCheck()
    {
		bool isValid = false;
        float intervalGet = 0;

        if (timeUseReal)
        {
		    DateTime nowReal = DateTime.Now;
		    intervalGet = (float)(nowReal - timeReal).TotalSeconds;
        }
        else
        {
            intervalGet = Time.time - timeGame;
        }
		
		// The test is strictly greater: with an interval of 0.5, a call 0.5 seconds after the last
		// is rejected, while one 0.6 seconds after is accepted.
		if (intervalGet > interval)
        {
			isValid = true;
		}
		
        if (timeUseReal)
        {
		    timeReal = DateTime.Now;
        }
        else
        {
            timeGame = Time.time;
        }

		return isValid;
    }
    
    public bool ResumeCheck()
    {
		bool isValid = false;
		
        if (resumeCount > 0)
        {
            isValid = true;
            resumeCount = 0;
        }

		return isValid;
    }

    public void Event_Suspend() {
    }

    public void Event_Resume()
    {
        resumeCount += 1;
    }
}
