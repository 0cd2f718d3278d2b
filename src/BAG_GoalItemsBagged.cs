/*
 * Star goal for bagged items: it shows the current goalValue in HUD labels, gives zero to three
 * stars against three inspector thresholds, and counts the value up on the results screen while
 * awarding stars. Show creates the labels that Update, Hide and SetScoreLabelColor rely on, so it
 * must run before them. SkipTally ends the results count early and jumps to the final value.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("BagIt_StarGoals/Items Bagged")]
public class BAG_GoalItemsBagged : BAG_StarGoal {
	
	public int baggedForOneStar;
	public int baggedForTwoStars;
	public int baggedForThreeStars;
	
	private bool skipTally;
	
	#region MonoBehaviour
	SpriteText[] scoreLabels;
	float prevGoalValue;
	
	
	void Update() {
		// The label text changes only when goalValue differs from what was last written; the first
		// frame compares against 0.
		if (prevGoalValue != goalValue) {
			foreach (SpriteText itemsBaggedLabel in scoreLabels) {
				itemsBaggedLabel.Text = string.Format("{0}", goalValue);
			}
			prevGoalValue = goalValue;
		}
	}
	#endregion	
	
	#region BAG_StarGoal Implementation
	
	public override void Show() {
		GameObject go = (GameObject) GameObject.Instantiate(Settings.Gui.itemsSavedPrefab);
		go.transform.parent = BAG_HUD.instance.topLeft.transform;
		go.transform.localPosition = new Vector3(0.3f, -0.55f, 0.0f);
		
		// Inactive children are included, so hidden labels still get updated.
		scoreLabels = go.GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText itemsBaggedLabel in scoreLabels) {
			itemsBaggedLabel.Text = "0";
		}		
	}

	public override void Hide() {
		foreach (SpriteText itemsBaggedLabel in scoreLabels) {
			itemsBaggedLabel.Hide(true);
		}		
	}
	
	public override float GetStarValue(int starIndex) {
		switch(starIndex) {
			case 0:
				return baggedForOneStar;
			case 1:
				return baggedForTwoStars;
			case 2:
				return baggedForThreeStars;
			default:
				return 0.0f;
		}
	}
	
	public override int GetStarsAchieved() {
		// The highest threshold is tested first. With 10/20/30 and goalValue 30, this returns 3;
		// at 9 it returns 0.
		if (goalValue >= baggedForThreeStars) {
			return 3;
		}
		
		if (goalValue >= baggedForTwoStars) {
			return 2;
		}
		
		if (goalValue >= baggedForOneStar) {
			return 1;
		}
		
		return 0;
	}	
	
	public override void SetScoreLabelColor(Color color) {
		// Only the first label found is recoloured.
		scoreLabels[0].SetColor(color);
	}
	
	public override IEnumerator DoResultsPanelTally(BAG_Results resultsScreen) {
		
		DateTime lastTime = DateTime.Now;
		
		int tallySoundInstance = Managers.Audio.PlaySound((AudioClip) ResourceManager.gameplayBundle.RetrieveAsset("sfx_ui_score_tally"), true, true);
		float tallyTextValue = 0.0f;
		resultsScreen.SetTallyValue(tallyTextValue.ToString());
		// Real time between frames is taken from DateTime.Now. With tallySpeed 20 and goalValue
		// 50, the tally reaches 50 after about 2.5 seconds, when the clamp stops the loop.
		while (tallyTextValue < goalValue && !skipTally) {
			
			DateTime currentTime = DateTime.Now;
			TimeSpan diff = currentTime.Subtract(lastTime);
			float elapsedTime = (float) diff.TotalSeconds;
			lastTime = currentTime;
						
			tallyTextValue += tallySpeed * elapsedTime;
			// The clamp keeps the last step from going past goalValue, which is what ends the
			// loop.
			tallyTextValue = Mathf.Clamp(tallyTextValue, 0.0f, goalValue);
			// "#######" rounds to a whole number and shows nothing for values under 0.5.
			resultsScreen.SetTallyValue(string.Format("{0:#######}", tallyTextValue));

			// Each star shows as soon as the running tally passes its threshold; the calls repeat
			// every later frame.
			if (tallyTextValue >= baggedForOneStar) {
				resultsScreen.AchieveStar(0);
			} 
			
			if (tallyTextValue >= baggedForTwoStars) {
				resultsScreen.AchieveStar(1);
			} 
			
			if (tallyTextValue >= baggedForThreeStars) {
				resultsScreen.AchieveStar(2);
			}
			
			yield return null;
		}
		
		// Skipped for 0, because the format would print an empty string over the initial "0".
		if (goalValue > 0) {
			resultsScreen.SetTallyValue(string.Format("{0:#######}", goalValue));
		}
		
		// The stars are checked again against the final value so that a skipped tally still awards
		// them.
		if (goalValue >= baggedForOneStar) {
			resultsScreen.AchieveStar(0);
		} 
		
		if (goalValue >= baggedForTwoStars) {
			resultsScreen.AchieveStar(1);
		} 
		
		if (goalValue >= baggedForThreeStars) {
			resultsScreen.AchieveStar(2);
		}
		
		// Stops the looping tally sound started before the loop.
		Managers.Audio.StopSound(tallySoundInstance);
	}
	
	public override string GetFailMessage() {
		// If no message was set in the inspector, a default key is used, and the field then holds
		// the localized text.
		if (failMessage == string.Empty) {
			failMessage = "GamePlay.Goals.ItemsBagged.Fail";
		}
		
		failMessage = LanguageManager.String_TryGetValue(failMessage);
		
		return failMessage;
	}
	
	#endregion
	
	public override void SkipTally() {
		// The loop sees this on its next check and exits.
		skipTally = true;
	}	
}
