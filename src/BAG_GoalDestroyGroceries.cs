/*
 * Star goal for destroyed groceries: it shows the current goalValue in HUD labels, maps that value
 * to zero to three stars using three inspector thresholds, and counts the value up on the results
 * screen while awarding stars. Show has to run first, because it creates the label objects that
 * Update, Hide and SetScoreLabelColor then use. The tally coroutine reads the same goalValue and
 * ends early once SkipTally sets its flag.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("BagIt_StarGoals/Destroy Groceries")]
public class BAG_GoalDestroyGroceries : BAG_StarGoal {
	
	public int destroyedForOneStar;
	public int destroyedForTwoStars;
	public int destroyedForThreeStars;
	
	private bool skipTally; 
	
	#region MonoBehaviour
	SpriteText[] scoreLabels;
	float prevGoalValue;
	
	
	void Update() {
		// Labels are rewritten only on frames where goalValue differs from the last value shown.
		// prevGoalValue starts at 0, so a goal that stays at 0 keeps the "0" that Show wrote.
		if (prevGoalValue != goalValue) {
			foreach (SpriteText destroyedLabel in scoreLabels) {
				destroyedLabel.Text = string.Format("{0}", goalValue);
			}
			prevGoalValue = goalValue;
		}
	}
	
	#endregion	
	
	#region BAG_StarGoal Implementation
	
	public override void Show() {
		GameObject go = (GameObject) GameObject.Instantiate(Settings.Gui.itemsDestroyedPrefab);
		go.transform.parent = BAG_HUD.instance.topLeft.transform;
		go.transform.localPosition = new Vector3(0.3f, -0.55f, 0.0f);
		
		// Passing true also collects inactive children, so labels that are hidden in the prefab
		// get updated too.
		scoreLabels = go.GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText destroyedLabel in scoreLabels) {
			destroyedLabel.Text = "0";
		}
	}

	public override void Hide() {
		foreach (SpriteText destroyedLabel in scoreLabels) {
			destroyedLabel.Hide(true);
		}
	}
	
	public override float GetStarValue(int starIndex) {
		switch(starIndex) {
			case 0:
				return destroyedForOneStar;
			case 1:
				return destroyedForTwoStars;
			case 2:
				return destroyedForThreeStars;
			default:
				return 0.0f;
		}
	}
	
	public override int GetStarsAchieved() {
		// The thresholds are tested from the highest down, so the first one met wins. With 5/10/20
		// and goalValue 12, this returns 2.
		if (goalValue >= destroyedForThreeStars) {
			return 3;
		}
		
		if (goalValue >= destroyedForTwoStars) {
			return 2;
		}
		
		if (goalValue >= destroyedForOneStar) {
			return 1;
		}

		return 0;

	}
		
	public override void SetScoreLabelColor(Color color) {
		// Only the first label found by Show takes the colour.
		scoreLabels[0].SetColor(color);
	}
	
	public override IEnumerator DoResultsPanelTally(BAG_Results resultsScreen) {
		
		DateTime lastTime = DateTime.Now;
		
		int tallySoundInstance = Managers.Audio.PlaySound((AudioClip) ResourceManager.gameplayBundle.RetrieveAsset("sfx_ui_score_tally"), true, true);
		float tallyValue = 0.0f;
		resultsScreen.SetTallyValue(tallyValue.ToString());
		// Time is measured with DateTime.Now between frames, not with Time.deltaTime. With
		// tallySpeed 10 and goalValue 25, the count takes about 2.5 real seconds, and the clamp
		// makes the loop end exactly on goalValue.
		while (tallyValue < goalValue && !skipTally) {
			
			DateTime currentTime = DateTime.Now;
			TimeSpan diff = currentTime.Subtract(lastTime);
			float elapsedTime = (float) diff.TotalSeconds;
			lastTime = currentTime;
						
			tallyValue = Mathf.Clamp(tallyValue + (tallySpeed * elapsedTime), 0, goalValue);					
			// The "#" format rounds to a whole number and drops leading zeros, so a value under
			// 0.5 shows as an empty string.
			resultsScreen.SetTallyValue(string.Format("{0:######}", tallyValue));
			
			// A star is awarded once the running tally passes its threshold, and AchieveStar is
			// called again on every later frame.
			if (tallyValue >= destroyedForOneStar) {
				resultsScreen.AchieveStar(0);
			} 
			
			if (tallyValue >= destroyedForTwoStars) {
				resultsScreen.AchieveStar(1);
			} 
			
			if (tallyValue >= destroyedForThreeStars) {
				resultsScreen.AchieveStar(2);
			}
			
			yield return null;
		}

		// This is skipped for 0, because "######" formats 0 as an empty string, which would
		// overwrite the "0" set before the loop.
		if (goalValue > 0) {
			resultsScreen.SetTallyValue(string.Format("{0:######}", goalValue));
		}
		
		// The stars are checked again against the final value so that a skipped or instant tally
		// still awards every star earned.
		if (goalValue >= destroyedForOneStar) {
			resultsScreen.AchieveStar(0);
		} 
		
		if (goalValue >= destroyedForTwoStars) {
			resultsScreen.AchieveStar(1);
		} 
		
		if (goalValue >= destroyedForThreeStars) {
			resultsScreen.AchieveStar(2);
		}
		// The looping tally sound started above is stopped only here, after the loop ends.
		Managers.Audio.StopSound(tallySoundInstance);
	}
	
	public override string GetFailMessage() {
		// If no message was set in the inspector, a default localization key is used, and it is
		// then replaced by the text looked up.
		if (failMessage == string.Empty) {
			failMessage = "GamePlay.Goals.Destroy.Fail";
		}
		
		failMessage = LanguageManager.String_TryGetValue(failMessage);
		
		return failMessage;
	}
	#endregion
	
	public override void SkipTally() {
		// Only sets the flag; the tally loop tests it on its next pass and jumps to the final
		// value.
		skipTally = true;
	}	
	
}
