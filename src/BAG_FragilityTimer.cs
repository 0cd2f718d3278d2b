/*
 * Shows a countdown ring over a fragile grocery and breaks the grocery if the ring runs out while
 * the grocery is still overloaded. StartTimer stores the BAG_Fragility caller, starts the
 * countdown sound once and launches TimerCountdown. Each frame, that coroutine lowers the value
 * unless paused, shows its ceiling in the label and moves the ring to follow the caller. Pausing
 * can come from the static PauseAllTimers/UnpauseAllTimers, from the game-paused event, or from
 * the static flag read in Start. However the loop ends, the timer stops its sound and destroys its
 * own GameObject.
 */
using System.Collections;
using UnityEngine;

public class BAG_FragilityTimer : MonoBehaviour
{
	public UIPanel ringPanel;
	public SpriteText timerLabel;
	
	/// <summary>
	/// Static so that a timer spawned after PauseAllTimers still starts paused when its Start reads
	/// this flag.
	/// </summary>
	private static bool allTimersPaused = false;
	
	private BAG_Fragility caller;
	private AudioClip timerSound;
	/// <summary>
	/// -1 means no sound is playing yet; StartTimer only plays a sound while this is -1, so
	/// repeated calls never stack countdown sounds.
	/// </summary>
	private int countdownSoundInstance = -1;
	
	private float timerValue;
	/// <summary>
	/// Only the first StartTimer sets the time and starts the coroutine; later calls only replace
	/// the caller and clear cancellation.
	/// </summary>
	private bool timerStarted = false;
	private bool timerCancelled = false;
	private bool timerPaused = false;
	
	public static void PauseAllTimers()
	{
		allTimersPaused = true;
		
		BAG_FragilityTimer[] timers = (BAG_FragilityTimer[])FindObjectsOfType(typeof(BAG_FragilityTimer));
		
		for( int i = 0; i < timers.Length; ++i )
		{
			timers[i].Pause();
		}
	}
	
	public static void UnpauseAllTimers()
	{
		allTimersPaused = false;
		
		BAG_FragilityTimer[] timers = (BAG_FragilityTimer[])FindObjectsOfType(typeof(BAG_FragilityTimer));
		
		for( int i = 0; i < timers.Length; ++i )
		{
			timers[i].Unpause();
		}
	}
	
	// Use this for initialization
	void Start()
	{
		timerSound = (AudioClip)ResourceManager.gameplayBundle.RetrieveAsset("sfx_fragilityTimer_countdown");
		
		if( allTimersPaused )
		{
			Pause();
		}
	}
	
	void OnEnable()
	{
		EventManager.AddListener(OnBagCheckStarted, EventKind.EventBagCheckStarted);
		EventManager.AddListener(OnGamePaused, EventKind.EventGamePaused);
		EventManager.AddListener(OnGameStateChanged, EventKind.EventGameStateChanged);
	}
	
	void OnDisable()
	{
		EventManager.RemoveListener(OnBagCheckStarted, EventKind.EventBagCheckStarted);
		EventManager.RemoveListener(OnGamePaused, EventKind.EventGamePaused);
		EventManager.RemoveListener(OnGameStateChanged, EventKind.EventGameStateChanged);
		
		Managers.Audio.StopSound(countdownSoundInstance);
	}
	
	void OnGamePaused(EventBase evt)
	{
		bool paused = (bool)evt.userInfo;
		if (paused == true)
		{
			Pause();	
		}
		else
		{
			Unpause();	
		}
	}
	
	void OnBagCheckStarted(EventBase evtBase)
	{
		// Only ever shortens the remaining time: 5s with a setting of 2 becomes 2, while 1.5s
		// stays 1.5.
		if( timerValue > Settings.Gameplay.stressTimerValueBagging )
		{
			timerValue = Settings.Gameplay.stressTimerValueBagging;
		}
	}
	
	void OnGameStateChanged(EventBase evtBase)
	{
		Managers.Audio.StopSound(countdownSoundInstance);
	}
	
	// Countdown coroutine
	IEnumerator TimerCountdown()
	{
		timerLabel.Text = timerValue.ToString();
		
		// The loop ends on expiry, on cancellation, when the caller object is destroyed (Unity
		// null), or when the shift reaches the results state.
		while( timerValue > 0f && timerCancelled == false && caller != null && Managers.Game.currentShift.gameplayState != GameplayState.RESULTS )
		{
			if( timerPaused == false )
			{
				timerValue -= Time.deltaTime;
		
				// The label shows the rounded-up value, so 2.3 displays "3". On the final frame
				// the value drops to zero or below, the check fails and the label keeps showing
				// "1".
				float timerValueCeil = Mathf.Ceil(timerValue);
				if( timerValueCeil > 0f )
				{
					timerLabel.Text = timerValueCeil.ToString();
				}
			}
			
			// Position the timer ring over the fragile grocery
			if( caller.grocery.groceryData.orientation == Orientation.UP || caller.grocery.groceryData.orientation == Orientation.DOWN )
			{
				transform.position = caller.transform.TransformPoint(caller.fragilityTimerOffset) + Vector3.back*(4f);
			}
			else if( caller.grocery.groceryData.orientation == Orientation.RIGHT )
			{
				transform.position = caller.transform.TransformPoint(caller.fragilityTimerSidewaysOffset) + Vector3.back*(4f);
			}
			else if( caller.grocery.groceryData.orientation == Orientation.LEFT )
			{
				// LEFT mirrors the sideways offset in x and drops its z.
				Vector3 offset = new Vector3(-caller.fragilityTimerSidewaysOffset.x, caller.fragilityTimerSidewaysOffset.y, 0);
				transform.position = caller.transform.TransformPoint(offset) + Vector3.back*(4f);
			}
			
			yield return null;
		}

		// Reaching results counts as a cancellation, so the grocery neither breaks nor validates
		// the achievement.
		if (Managers.Game.currentShift.gameplayState == GameplayState.RESULTS)
		{
			timerCancelled = true;
		}
		
		if( timerCancelled == false && caller != null )
		{
			
			// On expiry the grocery breaks only if the weight on it is still at or above the
			// threshold. Otherwise the achievement is checked with the remaining time, which is
			// zero or slightly below.
			if( caller.weightFromAbove >= caller.stressThreshold )
			{
				caller.grocery.Break();
			}
			else
			{
				AchievementManager.instance.achGameLastMinuteSave.Validate(timerValue);
			}
		}
		
		if( caller != null )
		{
			caller.grocery.groceryAnim.StopFaceAnim( ReactionType.LookUp );
		}
		
		Managers.Audio.StopSound(countdownSoundInstance);
		Destroy(gameObject);
	}
	
	public void StartTimer(float time, BAG_Fragility callingScript, System.Action<bool> expireCallback = null)
	{
		caller = callingScript;
		
		timerCancelled = false;
		
		// play timer countdown sound
		if( timerSound != null && countdownSoundInstance == -1 )
		{
			countdownSoundInstance = Managers.Audio.PlaySound(timerSound);
		}
		
		if( timerStarted == false )
		{
			timerValue = time;
			
			timerStarted = true;
		
			ringPanel.BringIn();
		
			StartCoroutine(TimerCountdown());
		}
	}
	
	public void CancelTimer()
	{
		timerCancelled = true;
		// Validates with the time left at the moment of cancelling. The coroutine sees the flag on
		// its next frame and ends without breaking the grocery.
		AchievementManager.instance.achGameLastMinuteSave.Validate(timerValue);
	}
	
	public void Pause()
	{
		timerPaused = true;
		Managers.Audio.PauseSound(countdownSoundInstance);
	}
	
	public void Unpause()
	{
		timerPaused = false;
		Managers.Audio.ResumeSound(countdownSoundInstance);
	}
}
