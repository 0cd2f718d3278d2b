/*
 * Medal goal that scans every bagged grocery of the current shift's customers, counts each one
 * whose orientation is anything other than NONE (for all types or one chosen type), and passes
 * while that count is at most maxNotUprightGroceries.
 */
using UnityEngine;


[AddComponentMenu("BagIt_Goals/Groceries Upright")]
public class BAG_GoalGroceriesUpright : BAG_Goal {
	
	public GroceryType groceryToHaveUpright;
	public int maxNotUprightGroceries;

	public override bool MedalConditionsMet() {
		int numNotUprightGroceries = 0;
		
		foreach (BAG_Customer customer in Managers.Game.currentShift.customers) {
			foreach (BagData bagData in customer.customerData.bags) {
				foreach (GroceryData groceryData in bagData.groceries) {
					
					if (groceryToHaveUpright == GroceryType.ALL) {
						// Any orientation except NONE, including DOWN, counts against the goal.
						if (groceryData.orientation != Orientation.NONE) {
							numNotUprightGroceries++;
						}
					} else {
						if (groceryData.groceryType == groceryToHaveUpright) {
							if (groceryData.orientation != Orientation.NONE) {
								numNotUprightGroceries++;
							}
						}
					}
				}
			}
		}
		
		// The limit is inclusive: with a maximum of 1, one grocery on its side still passes.
		if (numNotUprightGroceries > maxNotUprightGroceries) return false;		
		return true;
	}
	
	public override GameObject GetMedalIcon() {
		return Settings.Gui.uprightMedalPrefab;
	}
}
