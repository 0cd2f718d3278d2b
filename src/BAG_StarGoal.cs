/*
 * Base of the goal that earns a shift its stars. goalValue is the value counted during the shift
 * (score, items saved or destroyed, time), and each star needs a value given by GetStarValue. It
 * fills the HUD's stars as percents and runs the results screen's tally.
 *
 * On its own it is the score goal (StarMode.SCORE): the scoring rules write the points into
 * goalValue, the stars need scoreForOneStar, scoreForTwoStars and scoreForThreeStars points, and
 * the HUD shows the points in the counter made from scorePrefab.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("BagIt_StarGoals/Score")]
public class BAG_StarGoal : BAG_Goal {
	
	public float goalValue;
	/// <summary>
	/// How fast the results tally counts up, in units per second.
	/// </summary>
	public float tallySpeed = 100.0f;
	
	public int scoreForOneStar;
	public int scoreForTwoStars;
	public int scoreForThreeStars;
	
	/// <summary>
	/// The HUD's score counter: its SpriteTexts show the points.
	/// </summary>
	public GameObject scorePrefab;
	
	private bool skipTally;
	
	#region MonoBehaviour
	SpriteText[] scoreLabels;
	float prevGoalValue;
	
	
	void Update() {
		if (prevGoalValue != goalValue) {
			foreach (SpriteText scoreLabel in scoreLabels) {
				scoreLabel.Text = string.Format("{0}", goalValue);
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
		
		scoreLabels = go.GetComponentsInChildren<SpriteText>(true);
		foreach (SpriteText scoreLabel in scoreLabels) {
			scoreLabel.Text = "0";
		}
	}
	
	public override void Hide() {
		foreach (SpriteText scoreLabel in scoreLabels) {
			scoreLabel.Hide(true);
		}
	}
	
	public virtual float GetStarValue(int starIndex) {
		switch(starIndex) {
			case 0:
				return scoreForOneStar;
			case 1:
				return scoreForTwoStars;
			case 2:
				return scoreForThreeStars;
			default:
				return 0.0f;
		}
	}
	
	public virtual int GetStarsAchieved() {
		if (goalValue >= scoreForThreeStars) {
			return 3;
		}
		
		if (goalValue >= scoreForTwoStars) {
			return 2;
		}
		
		if (goalValue >= scoreForOneStar) {
			return 1;
		}
		
		return 0;
	}
	
	public virtual void SetScoreLabelColor(Color color) {
		scoreLabels[0].SetColor(color);
	}
	
	public virtual IEnumerator DoResultsPanelTally(BAG_Results resultsScreen) {
		
		float lastTime = Time.realtimeSinceStartup;
		
		int tallySoundInstance = Managers.Audio.PlaySound((AudioClip) ResourceManager.gameplayBundle.RetrieveAsset("sfx_ui_score_tally"), true, true);
		float tallyValue = 0.0f;
		resultsScreen.SetTallyValue(tallyValue.ToString());
		while (tallyValue < goalValue && !skipTally) {
			
			float currentTime = Time.realtimeSinceStartup;
			float elapsedTime = currentTime - lastTime;
			lastTime = currentTime;
			
			tallyValue = Mathf.Clamp(tallyValue + (tallySpeed * elapsedTime), 0.0f, goalValue);
			resultsScreen.SetTallyValue(string.Format("{0:#######}", tallyValue));
			
			if (tallyValue >= scoreForOneStar) {
				resultsScreen.AchieveStar(0);
			}
			
			if (tallyValue >= scoreForTwoStars) {
				resultsScreen.AchieveStar(1);
			}
			
			if (tallyValue >= scoreForThreeStars) {
				resultsScreen.AchieveStar(2);
			}
			
			yield return null;
		}
		
		if (goalValue > 0) {
			resultsScreen.SetTallyValue(string.Format("{0:#######}", goalValue));
		}
		
		if (goalValue >= scoreForOneStar) {
			resultsScreen.AchieveStar(0);
		}
		
		if (goalValue >= scoreForTwoStars) {
			resultsScreen.AchieveStar(1);
		}
		
		if (goalValue >= scoreForThreeStars) {
			resultsScreen.AchieveStar(2);
		}
		
		Managers.Audio.StopSound(tallySoundInstance);
	}
	
	public virtual void SkipTally() {
		skipTally = true;
	}
	
	public override string GetFailMessage() {
		if (failMessage == string.Empty) {
			failMessage = "GamePlay.Goals.Score.Fail";
		}
		
		failMessage = LanguageManager.String_TryGetValue(failMessage);
		
		return failMessage;
	}
	
	#endregion
	
	/// <summary>
	/// The value a star needs, as the results screen shows it.
	/// </summary>
	public virtual string GetFormattedStarValue(int starIndex) {
		return string.Format("{0}", GetStarValue(starIndex));
	}
	
	/// <summary>
	/// Fills each star's progress from 0 to 1: exactly 1 for a star achieved, and for the next star
	/// the way from the previous star's value to its own. Only a value that rises to its stars (score,
	/// items) fills a star part way; the stars of a value that must stay low (time) are full or empty.
	/// </summary>
	public void GetStarPercents(ref float[] starPercents) {
		int starsAchieved = GetStarsAchieved();
		for (int i = 0; i < starPercents.Length; i++) {
			starPercents[i] = 0.0f;
			if (i < starsAchieved) {
				starPercents[i] = 1.0f;
			} else if (i == starsAchieved && i < 3) {
				float from = (i > 0) ? GetStarValue(i - 1) : 0.0f;
				float to = GetStarValue(i);
				if (to > from && goalValue < to) {
					starPercents[i] = Mathf.Clamp01((goalValue - from) / (to - from));
				}
			}
		}
	}
}
