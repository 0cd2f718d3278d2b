/*
 * Medal goal that listens for finished bags and becomes achieved once any single bag finishes at
 * or above bagFullnessThreshold percent. After that it stays achieved until the component is
 * re-enabled. The fail message puts the threshold into the localized text.
 */
using UnityEngine;

[AddComponentMenu("BagIt_Goals/Single Bag Fullness")]
public class BAG_GoalSingleBagFullness : BAG_Goal {
	
	public float bagFullnessThreshold = 60.0f;
	
	bool wasAchieved;
	
	// MonoBehaviour

	void OnEnable() {
		
		// Reset on enable, so only bags finished while enabled count.
		wasAchieved = false;
		EventManager.AddListener(OnBagFinished, EventKind.EventBagFinished);
	}
	
	void OnDisable() {
		EventManager.RemoveListener(OnBagFinished, EventKind.EventBagFinished);
	}	
	
	void OnBagFinished(EventBase evt) {
		BagData bagData = (BagData) evt.userInfo;
		
		// The comparison is inclusive, and a later emptier bag does not clear the flag.
		if (bagData.fullnessPercent >= bagFullnessThreshold) {
			wasAchieved = true;
		}
	}
	// BAG_Goal Implementation
	public override bool MedalConditionsMet() {
		return wasAchieved;
	}

	public override GameObject GetMedalIcon() {
		return Settings.Gui.bagFullnessMedalPrefab;
	}
	
	public override string GetFailMessage() {
		if (failMessage == string.Empty) {
			failMessage = "GamePlay.Goals.SingleBagFullness.Fail";
		}
		
		failMessage = LanguageManager.String_TryGetValue(failMessage);
		
		// The placeholder is replaced with the threshold's plain ToString, so 60 becomes "60".
		failMessage = failMessage.Replace("<FULLNESS_VALUE>", bagFullnessThreshold.ToString());
		
		return failMessage;
	}	
	
}
