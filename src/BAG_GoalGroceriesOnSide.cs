/*
 * Medal goal that walks every grocery in every bag of every customer in the current shift, counts
 * the upright ones (orientation NONE), either of all types or of just the chosen type, and fails
 * when that count is above maxUprightGroceries.
 */
using UnityEngine;


[AddComponentMenu("BagIt_Goals/Groceries On Sides")]
public class BAG_GoalGroceriesOnSide : BAG_Goal {
	public GroceryType groceryToHaveOnSide;
	public int maxUprightGroceries;

	public override bool MedalConditionsMet() {
		int numUprightGroceries = 0;

		foreach (BAG_Customer customer in Managers.Game.currentShift.customers) {
			foreach (BagData bagData in customer.customerData.bags) {
				foreach (GroceryData groceryData in bagData.groceries) {
					
					// With ALL, every grocery's orientation counts, whatever its type.
					if (groceryToHaveOnSide == GroceryType.ALL) {
						if (groceryData.orientation == Orientation.NONE) {
							numUprightGroceries++;
						}
					} else {
						if (groceryData.groceryType == groceryToHaveOnSide) {
							if (groceryData.orientation == Orientation.NONE) {
								numUprightGroceries++;
							}
						}
					}
				}
			}
		}

		// The limit is inclusive: with a maximum of 0, a single upright grocery fails the medal.
		if (numUprightGroceries > maxUprightGroceries) return false;		
		return true;
	}
	
	public override GameObject GetMedalIcon() {
		return Settings.Gui.notUprightMedalPrefab;
	}
}
