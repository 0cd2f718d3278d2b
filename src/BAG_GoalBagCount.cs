/*
 * An end condition on the number of bags: the shift allows maxNumBags bags, which the bag button
 * shows as its par. Each finished bag that held groceries uses one; the condition is met once they
 * are used up while the shift still has groceries to bag.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("BagIt_Goals/Bag Count")]
public class BAG_GoalBagCount : BAG_Goal {
	
	public int maxNumBags;
	
	// An empty bag skips its check and stays in play, so it is not counted; a bag is counted once
	private List<BagData> usedBags = new List<BagData>();
	
	#region MonoBehaviour
	
	void OnEnable() {
		
		usedBags.Clear();
		EventManager.AddListener(OnBagFinished, EventKind.EventBagFinished);
	}
	
	void OnDisable() {
		EventManager.RemoveListener(OnBagFinished, EventKind.EventBagFinished);
	}
	
	void OnBagFinished(EventBase evt) {
		BagData bagData = (BagData) evt.userInfo;
		
		if (bagData.groceries.Count > 0 && !usedBags.Contains(bagData)) {
			usedBags.Add(bagData);
		}
	}
	
	#endregion
	
	#region BAG_Goal Implementation
	
	public override bool EndConditionsMet() {
		return usedBags.Count >= maxNumBags && !Managers.Game.currentShift.ReachedShiftEnd();
	}
	
	public override string GetFailMessage() {
		if (failMessage == string.Empty) {
			failMessage = "GamePlay.Goals.BagCount.Fail";
		}
		
		failMessage = LanguageManager.String_TryGetValue(failMessage);
		
		return failMessage;
	}
	
	#endregion
}
