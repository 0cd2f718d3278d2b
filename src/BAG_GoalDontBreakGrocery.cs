/*
 * An end condition on broken groceries: the shift fails on strikes once more than
 * maxBrokenGroceries groceries break.
 */
using UnityEngine;

[AddComponentMenu("BagIt_Goals/Dont Break Grocery")]
public class BAG_GoalDontBreakGrocery : BAG_Goal {
	
	public int maxBrokenGroceries;
}
