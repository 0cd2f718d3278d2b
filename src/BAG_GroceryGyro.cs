/*
 * Added to a bag for its bag check: controls the sleeping state of the bag's groceries while their
 * physics runs. Their rigidbodies are kept asleep, so the groceries stay where the grid put them.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAG_GroceryGyro : MonoBehaviour
{
	private List<GroceryData> affectedGroceries = new List<GroceryData>();
	
	public void SetAffectedGroceries(List<GroceryData> groceries)
	{
		affectedGroceries = groceries;
	}
	
	void Update()
	{
		foreach (GroceryData groceryData in affectedGroceries)
		{
			if (groceryData.owner != null && groceryData.owner.rigidbody != null)
			{
				groceryData.owner.rigidbody.Sleep();
			}
		}
	}
}
