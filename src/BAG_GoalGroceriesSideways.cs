/*
 * Medal goal that scans every bagged grocery of the current shift's customers and counts those
 * that are not sideways, meaning orientation NONE or DOWN, either for all types or for one chosen
 * type. The medal fails only when that count is above maxNotSidewayGroceries.
 */
using UnityEngine;


[AddComponentMenu("BagIt_Goals/Groceries Sideways")]
public class BAG_GoalGroceriesSideways : BAG_Goal {
	
	public GroceryType groceryToHaveSideway;
	public int maxNotSidewayGroceries;
	
	public override bool MedalConditionsMet() {
		int numNotSidewaysGroceries = 0;
		
		foreach (BAG_Customer customer in Managers.Game.currentShift.customers) {
			foreach (BagData bagData in customer.customerData.bags) {
				foreach (GroceryData groceryData in bagData.groceries) {
					
					if (groceryToHaveSideway == GroceryType.ALL) {
						// Any orientation other than NONE or DOWN counts as sideways here and is
						// not counted.
						if (groceryData.orientation == Orientation.NONE || groceryData.orientation == Orientation.DOWN) {
							numNotSidewaysGroceries++;
						}
					} else {
						if (groceryData.groceryType == groceryToHaveSideway) {
							if (groceryData.orientation == Orientation.NONE || groceryData.orientation == Orientation.DOWN) {
								numNotSidewaysGroceries++;
							}
						}
					}
				}
			}
		}
		
		// The limit is inclusive: with a maximum of 2, three non-sideways groceries fail and two
		// pass.
		if (numNotSidewaysGroceries > maxNotSidewayGroceries) return false;		
		return true;
	}
	
	public override GameObject GetMedalIcon() {
		return Settings.Gui.uprightMedalPrefab;
	}
}
