/*
 * Added to a bag for its bag check: controls the sleeping state of the bag's groceries while their
 * physics runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAG_GroceryGyro : MonoBehaviour
{
	public void SetAffectedGroceries(List<GroceryData> groceries)
	{
	}
}
