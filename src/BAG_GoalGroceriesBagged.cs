/*
 * Medal goal that counts groceries added, optionally subtracting broken ones and ones that fell
 * off the conveyor, and passes once the count reaches numberToBag. In SAVE star mode the event
 * count is ignored and copied from the shift's star goal value every frame and again at check
 * time.
 */
using UnityEngine;

[AddComponentMenu("BagIt_Goals/Groceries Bagged")]
public class BAG_GoalGroceriesBagged : BAG_Goal {
	
	public int numberToBag;
	public bool decrementOnGroceryBroken;
	public bool decrementOnGroceryFellOffConveyor;
	
	private int numberBagged;
	
	#region MonoBehaviour

	void OnEnable() {
		
		// Reset on every enable, so a re-enabled goal counts from zero.
		numberBagged = 0;
		
		EventManager.AddListener(OnGroceryAdded, EventKind.EventGroceryAdded);
		EventManager.AddListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.AddListener(OnGroceryFellOffConveyor, EventKind.EventGroceryFellOffConveyor);		
	}
	
	void OnDisable() {
		EventManager.RemoveListener(OnGroceryAdded, EventKind.EventGroceryAdded);
		EventManager.RemoveListener(OnGroceryBroken, EventKind.EventGroceryBroken);
		EventManager.RemoveListener(OnGroceryFellOffConveyor, EventKind.EventGroceryFellOffConveyor);		
	}
	
	void OnGroceryAdded(EventBase evt) {
		numberBagged++;
	}
	void OnGroceryBroken(EventBase evt) {
		if (decrementOnGroceryBroken) {
			// With no floor, the count can drop below zero.
			numberBagged--;
		}
	}
	void OnGroceryFellOffConveyor(EventBase evt) {
		if (decrementOnGroceryFellOffConveyor) {
			numberBagged--;
		}
	}
	
	void Update() {
		if (Managers.Game.currentShift.scoringRules.starMode == StarMode.SAVE) {
			// In SAVE mode this overwrites whatever the event handlers counted; the fraction is
			// truncated.
			numberBagged = (int) Managers.Game.currentShift.starGoal.goalValue;
		}
	}
		
		
	#endregion
	
	#region BAG_Goal Implementation
	
	public override bool MedalConditionsMet() {
		
		if (Managers.Game.currentShift.scoringRules.starMode == StarMode.SAVE) {
			// Syncs again here so the check is correct even if Update has not run since the star
			// value changed.
			numberBagged = (int) Managers.Game.currentShift.starGoal.goalValue;
		}

		if (numberBagged >= numberToBag) {
			return true;
		}
		return false;
	}
	
	public override GameObject GetMedalIcon() {
		return Settings.Gui.dontBreakMedalPrefab;
	}
	
	#endregion
}
