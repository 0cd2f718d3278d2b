/*
 * Medal goal for a time limit that counts timeRemaining down during the PLACEMENT state after an
 * optional start delay. It brings in an animated HUD timer bar on the first Update after Show, and
 * can run a bonus coroutine that pauses the countdown while adding time. The medal holds while the
 * rounded-up time is not negative. The end condition fires at zero or below and closes the current
 * combo.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("BagIt_Goals/Time Limit")]
public class BAG_GoalTimeLimit : BAG_Goal {
	
	// Public variables used to describe requirements for the Goal
	public float timeLimit = 30.0f;
	/// <summary>
	/// Decremented in place, so the delay is spent only once for the component's lifetime.
	/// </summary>
	public float startDelay;
	public bool showTimer;
	public bool hideTimerOnCompletion;
	
	// Gameobjects for our timer bar
	GameObject timerGO;
	GameObject frameGO;
	GameObject clockGO;
	GameObject greenGO;
	GameObject glowGO;
	UIProgressBar timerProgressBar;	
	
	// Timer states
	float timeRemaining;
	/// <summary>
	/// While this is set, the countdown stops but the bar keeps redrawing.
	/// </summary>
	bool paused;
	
	// Show/hide states
	bool canShowTimer;
	bool timerVisible;
	
	// MonoBehaviour
	
	void Start() {
		// Set in Start, so GetTime or AddTime called before Start see 0.
		timeRemaining = timeLimit;
	}
	
	void Update() {
		
		// Show only sets a flag; the bar is built here on the next frame, and timerVisible keeps
		// it from being built twice.
		if (canShowTimer && !timerVisible) {
			BringInTimer();
		}
		
		// Outside PLACEMENT, neither the delay nor the timer advances.
		if (Managers.Game.currentShift.gameplayState == GameplayState.PLACEMENT) {
			
			if (startDelay > 0.0f) {
				startDelay -= Time.deltaTime;
				// The frame that consumes the delay does no counting.
				return;
			}
							
			UpdateTimer();
			UpdateTimerUI();
			
			// timeRemaining is not clamped while counting down, so it can go below zero; the bar
			// is hidden once it does, if configured.
			if (timeRemaining <= 0 && hideTimerOnCompletion) {
				DismissTimer();
			}
		}
	}
	
	#region Internal Functions
	
	void UpdateTimer() {
		if (!paused) {
			timeRemaining -= Time.deltaTime;
		}
	}
	
	void UpdateTimerUI() {
		if (timerProgressBar != null) {
			// Fill is the fraction left. For example, 15 of 30 seconds gives 0.5, and it can go
			// negative once time runs out.
			timerProgressBar.Value = timeRemaining / timeLimit;
		}
	}
	
	void BringInTimer() {
		
		// The anchor is placed on screen first so that its position below is current.
		BAG_HUD.instance.midRight.GetComponent<EZScreenPlacement>().PositionOnScreenRecursively();

		Vector3 spawnPosition = BAG_HUD.instance.midRight.transform.position;
		spawnPosition.x -=1;
		spawnPosition.y -=2;
		spawnPosition.z = 0;

		timerGO = GameObject.Instantiate(Settings.Gui.timerBarPrefab, spawnPosition, Settings.Gui.timerBarPrefab.transform.rotation) as GameObject;
		timerGO.transform.parent = BAG_HUD.instance.midRight.transform;
		// After parenting, the local offset fixes the final position relative to the anchor.
		timerGO.transform.localPosition = new Vector3(-1.0f, -2.0f, 0.0f);
		timerProgressBar = timerGO.GetComponentInChildren<UIProgressBar>();
		
		// GameObject.Find only returns active objects, so these lookups must happen before the two
		// bonus objects are deactivated below; the bonus effect later re-enables them through the
		// stored references.
		clockGO = GameObject.Find("TimerBar_Clock");
		frameGO = GameObject.Find("TimerBar_Frame");
		greenGO = GameObject.Find("BonusGreen");
		glowGO = GameObject.Find("BonusGlow");
		
		greenGO.SetActive(false);
		glowGO.SetActive(false);		
		
		AnimateScale.Do(clockGO, EZAnimation.ANIM_MODE.To, Vector3.zero, Vector3.one, EZAnimation.spring, 0.6f);
		
		frameGO.transform.localScale = Vector3.zero;
		AnimateScale.Do(frameGO, EZAnimation.ANIM_MODE.To, new Vector3(0.0f, 1.0f, 1.0f), new Vector3(1.0f, 1.0f, 1.0f), EZAnimation.spring, 0.6f, 0.4f);
		
		timerProgressBar.Value = 1.0f;
		// The bar starts fully transparent and fades to white.
		timerProgressBar.SetColor(Color.clear);
		FadeSprite.Do(timerProgressBar, EZAnimation.ANIM_MODE.To, Color.clear, Color.white, EZAnimation.linear, 0.5f, 0.6f);
		
		timerVisible = true;
		// The animation is played and then paused so its frames act as fixed states: 0 is normal,
		// and TimeBonusVFX switches to 1 during a bonus.
		timerProgressBar.PlayAnim("Filled");
		timerProgressBar.PauseAnim();
		timerProgressBar.SetCurFrame(0);
	}
	
	void DismissTimer() {
		if (timerGO != null) {
			timerGO.SetActive(false);
		}
	}
	
	/// <summary>
	/// Adds pAddedTime over about pDuration seconds at pAddedTime / pDuration per second. For
	/// example, 6 seconds over 2 adds 3 per second. Normal countdown is paused throughout and
	/// resumed at the end.
	/// </summary>
	public IEnumerator TimeBonusVFX(float pAddedTime, float pDuration, float pDelay) {
		Pause();
		
		yield return new WaitForSeconds(pDelay);
		glowGO.SetActive(true);
		greenGO.SetActive(true);
		
		AnimateScale.Do(clockGO, EZAnimation.ANIM_MODE.By, Vector3.one * 1.4f, EZAnimation.linear, 0.5f);
		ShakeRotation.Do(clockGO, Vector3.one, 4f, 0.8f, 0.4f);
		
		AnimateScale.Do(glowGO, EZAnimation.ANIM_MODE.To, Vector3.zero, Vector3.one * 0.8f, EZAnimation.linear, 0.8f);
		timerProgressBar.SetCurFrame(1);
		
		float addedTime = 0.0f;
		float speed = pAddedTime / pDuration;
		// The last step can overshoot slightly, but AddTime clamps the total to timeLimit anyway.
		while (addedTime < pAddedTime) {
			float timeToAdd = speed * Time.deltaTime;
			
			AddTime(timeToAdd);
			addedTime += timeToAdd;
			
			yield return null;
		}
		
		timerProgressBar.SetCurFrame(0);
		AnimateScale.Do(clockGO, EZAnimation.ANIM_MODE.By, Vector3.one, EZAnimation.linear, 0.2f);
		AnimateScale.Do(glowGO, EZAnimation.ANIM_MODE.By, Vector3.zero, EZAnimation.linear, 0.4f);
		// The green overlay fades out and is deactivated by the completion callback.
		FadeSprite.Do(greenGO.GetComponent<SpriteBase>(), EZAnimation.ANIM_MODE.By, new Color(1.0f, 1.0f, 1.0f, 0.0f), EZAnimation.linear, 0.4f, 0.0f, null, delegate(EZAnimation anim) {
			greenGO.SetActive(false);
		});
		
		Unpause();	
	}
	
	#endregion
	
	#region BAG_Goal Implementation
	
	public override void Show() {
		// With showTimer off, no bar is ever created, though the countdown still runs.
		if (showTimer) {
			canShowTimer = true;
		}
	}
	
	public override void Hide() {
		DismissTimer();
	}
	
	public void Pause() {
		paused = true;
	}

	public void Unpause() {
		paused = false;
	}
	
	public void AddTime(float seconds) {
		// Kept within 0 to timeLimit, so a bonus cannot push the timer past the full bar.
		timeRemaining = Mathf.Clamp(timeRemaining + seconds, 0.0f, timeLimit);
		UpdateTimerUI();
	}
	
	public float GetTime() {
		return timeRemaining;
	}
	
	public string GetFormattedTimeLimit() {
		return Util.FormatMinSec(timeLimit);
	}
	
	public override bool MedalConditionsMet() {
		
		// Rounding up lets a small overrun still pass: Ceil(-0.4) is -0, which counts as >= 0,
		// while Ceil(-1.2) is -1 and fails.
		if (Mathf.Ceil(timeRemaining) >= 0) {
			return true;
		} else {
			return false;
		}
	}
	
	public override bool EndConditionsMet() {
		bool bConditionsMet = false;
		if (timeRemaining <= 0.0f) {		
			// The combo is closed on every call made while time is at or below zero, not just the
			// first.
			Managers.Game.currentShift.scoringRules.EndCombo();
		
			if(timeRemaining <= 0.0f) {
				bConditionsMet = true;
			}
		}
		
		return bConditionsMet;
	}
	
	public override GameObject GetMedalIcon() {
		return Settings.Gui.timeLimitMedalPrefab;
	}
	
	public override string GetFailMessage() {
		// If no message was set in the inspector, a default localization key is used, and it is
		// then replaced by its looked-up text.
		if (failMessage == string.Empty) {
			failMessage = "GamePlay.Goals.Time.Fail";
		}
		
		failMessage = LanguageManager.String_TryGetValue(failMessage);
		
		return failMessage;
	}	
	#endregion
}
