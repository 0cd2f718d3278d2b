/*
 * Medal goal for a break streak: every matching broken grocery adds to a count and restarts a
 * countdown of timeLimit seconds. If the countdown runs out before numBrokenGroceries is reached,
 * the count starts over. Once the streak is reached, the flag stays set.
 */
using UnityEngine;

[AddComponentMenu("BagIt_Goals/Smash Streak")]
public class BAG_GoalSmashStreak : BAG_Goal {
	
	public int numBrokenGroceries = 3;
	public float timeLimit = 2.0f;
	
	public GroceryType groceryToBreak;
	
	private int brokenGroceryCount;
	private float countdownTimer;
	private bool wasAchieved;
	
	#region MonoBehaviour
	
	void OnEnable() {
		
		brokenGroceryCount = 0;
		wasAchieved = false;
		
		EventManager.AddListener(OnGroceryBroken, EventKind.EventGroceryBroken);
	}
	
	void OnDisable() {
		EventManager.RemoveListener(OnGroceryBroken, EventKind.EventGroceryBroken);
	}	
			
	void Update() {
	
		// When no breaks are pending, the timer is left alone. Once achieved, counting stops
		// entirely.
		if (brokenGroceryCount > 0) {
			
			if (!wasAchieved) {
			
				if (countdownTimer <= 0.0f) {
					// The expiry check comes before the goal check, so a break that lands after
					// the timer hit zero still resets the count. With 3 breaks and 2 s, breaks at
					// 0, 1.5 and 3.0 s count as a streak, because each break restarts the timer.
					brokenGroceryCount = 0;
				}
				
				if (brokenGroceryCount >= numBrokenGroceries) {
					wasAchieved = true;
				}
				
				// Decremented after the checks, so the expiry is seen on the following frame.
				countdownTimer -= Time.deltaTime;
			} 
		}
	}
	
	void OnGroceryBroken(EventBase evtBase) {
		
		if (groceryToBreak == GroceryType.ALL) {
			brokenGroceryCount++;
			countdownTimer = timeLimit;
		} else {
			// The event is cast to its concrete type only when a specific grocery type has to be
			// compared.
			EventGroceryBroken evt = (EventGroceryBroken) evtBase;
			
			if (evt.groceryData.groceryType == groceryToBreak) {
				brokenGroceryCount++;
				countdownTimer = timeLimit;
			}
		}
	}
	
	#endregion
	
	#region BAG_Goal Implementation
	
	public override bool MedalConditionsMet() {
		return wasAchieved;
	}
	
	public override GameObject GetMedalIcon() {
		return Settings.Gui.smashStreakMedalPrefab;
	}
	
	public override string GetFailMessage() {
		if (failMessage == string.Empty) {
			failMessage = "GamePlay.Goals.SmashCombo.Fail";
		}
		
		failMessage = LanguageManager.String_TryGetValue(failMessage);
		
		return failMessage;
	}	
	
	#endregion
	
}
