/*
 * An end condition on broken groceries: the shift fails on strikes once more than
 * maxBrokenGroceries groceries break.
 */
using UnityEngine;

/// <summary>
/// Counts EventGroceryBroken events while the component is enabled and meets its end condition once
/// that count passes maxBrokenGroceries; each OnEnable restarts the count from zero.
/// </summary>
[AddComponentMenu("BagIt_Goals/Dont Break Grocery")]
public class BAG_GoalDontBreakGrocery : BAG_Goal {
	
	public int maxBrokenGroceries;
	
	private int brokenGroceryCount;
	
	#region MonoBehaviour
	
	void OnEnable() {
		
		brokenGroceryCount = 0;
		EventManager.AddListener(OnGroceryBroken, EventKind.EventGroceryBroken);
	}
	
	void OnDisable() {
		EventManager.RemoveListener(OnGroceryBroken, EventKind.EventGroceryBroken);
	}
	
	void OnGroceryBroken(EventBase evt) {
		brokenGroceryCount++;
	}
	
	#endregion
	
	#region BAG_Goal Implementation
	
	public override bool EndConditionsMet() {
		// Strictly greater: with maxBrokenGroceries 2, the third break (count 3) meets it, and
		// with 0 the first break does.
		return brokenGroceryCount > maxBrokenGroceries;
	}
	
	public override string GetFailMessage() {
		if (failMessage == string.Empty) {
			failMessage = "GamePlay.Goals.DontBreak.Fail";
		}
		
		failMessage = LanguageManager.String_TryGetValue(failMessage);
		
		return failMessage;
	}
	
	#endregion
}
