/*
 * An end condition on the number of bags: the shift allows maxNumBags bags, which the bag button
 * shows as its par.
 */
using UnityEngine;

[AddComponentMenu("BagIt_Goals/Bag Count")]
public class BAG_GoalBagCount : BAG_Goal {
	
	public int maxNumBags;
}
