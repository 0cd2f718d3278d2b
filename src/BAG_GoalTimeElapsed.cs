/*
 * A star goal on the time a shift takes: goalValue is the time in seconds and lower is better, so
 * the results screen counts a lower time as a new high score.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("BagIt_StarGoals/Time Elapsed")]
public class BAG_GoalTimeElapsed : BAG_StarGoal {
	
	// The most seconds each star allows
	public float timeForOneStar;
	public float timeForTwoStars;
	public float timeForThreeStars;
	
	private bool skipTally;
	
	#region MonoBehaviour
	SpriteText[] timeLabels;
	float prevGoalValue;
	
	
	void Update() {
		if (prevGoalValue != goalValue) {
			foreach (SpriteText timeLabel in timeLabels) {
				timeLabel.Text = Util.FormatMinSec(goalValue);
			}
			prevGoalValue = goalValue;
		}
	}
	#endregion
	
	#region BAG_StarGoal Implementation
	
	public override void Show() {
		GameObject go = (GameObject) GameObject.Instantiate(scorePrefab);
		go.transform.parent = BAG_HUD.instance.topLeft.transform;
		go.transform.localPosition = new Vector3(0.3f, -0.55f, 0.0f);
		
		timeLabels = go.GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText timeLabel in timeLabels) {
			timeLabel.Text = Util.FormatMinSec(0.0f);
		}
	}
	
	public override void Hide() {
		foreach (SpriteText timeLabel in timeLabels) {
			timeLabel.Hide(true);
		}
	}
	
	public override float GetStarValue(int starIndex) {
		switch(starIndex) {
			case 0:
				return timeForOneStar;
			case 1:
				return timeForTwoStars;
			case 2:
				return timeForThreeStars;
			default:
				return 0.0f;
		}
	}
	
	public override int GetStarsAchieved() {
		if (goalValue <= timeForThreeStars) {
			return 3;
		}
		
		if (goalValue <= timeForTwoStars) {
			return 2;
		}
		
		if (goalValue <= timeForOneStar) {
			return 1;
		}
		
		return 0;
	}
	
	public override void SetScoreLabelColor(Color color) {
		timeLabels[0].SetColor(color);
	}
	
	/// <summary>
	/// Counts the time up to the shift's time, then gives the stars it earned.
	/// </summary>
	public override IEnumerator DoResultsPanelTally(BAG_Results resultsScreen) {
		
		float lastTime = Time.realtimeSinceStartup;
		
		int tallySoundInstance = Managers.Audio.PlaySound((AudioClip) ResourceManager.gameplayBundle.RetrieveAsset("sfx_ui_score_tally"), true, true);
		float tallyValue = 0.0f;
		resultsScreen.SetTallyValue(Util.FormatMinSec(tallyValue));
		while (tallyValue < goalValue && !skipTally) {
			
			float currentTime = Time.realtimeSinceStartup;
			float elapsedTime = currentTime - lastTime;
			lastTime = currentTime;
			
			tallyValue = Mathf.Clamp(tallyValue + (tallySpeed * elapsedTime), 0.0f, goalValue);
			resultsScreen.SetTallyValue(Util.FormatMinSec(tallyValue));
			
			yield return null;
		}
		
		resultsScreen.SetTallyValue(Util.FormatMinSec(goalValue));
		
		int starsAchieved = GetStarsAchieved();
		for (int i = 0; i < starsAchieved; i++) {
			resultsScreen.AchieveStar(i);
		}
		
		Managers.Audio.StopSound(tallySoundInstance);
	}
	
	public override void SkipTally() {
		skipTally = true;
	}
	
	public override string GetFailMessage() {
		if (failMessage == string.Empty) {
			failMessage = "GamePlay.Goals.TimeElapsed.Fail";
		}
		
		failMessage = LanguageManager.String_TryGetValue(failMessage);
		
		return failMessage;
	}
	
	#endregion
	
	/// <summary>
	/// The most time a star allows, as m:ss.
	/// </summary>
	public override string GetFormattedStarValue(int starIndex) {
		return Util.FormatMinSec(GetStarValue(starIndex));
	}
}
