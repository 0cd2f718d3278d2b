/*
 * Holds the groceries packed into one bag and reports fullness as the percentage of grid cells
 * their shapes cover. Init must run first, since it creates the list that the fullness count
 * walks.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BagData 
{
	public void Init(Bag dataOwner)
	{
		owner = dataOwner;
		groceries = new List<GroceryData>();
		bagStartTime = Time.timeSinceLevelLoad;
	}
	
   public float minimumFullnessPercent = 40; 
   
   [HideInInspector] public Bag owner;
   [HideInInspector] public float bagStartTime;
   [HideInInspector] public float bagEndTime;
   [HideInInspector] public float fullnessPercent;
   [HideInInspector] public List<GroceryData> groceries;

   /// <summary>
   /// Returns 0 when the bag has no owner or grid.
   /// </summary>
   public float GetFullnessPercentage()
	{
		float result = 0;
		
		if (owner != null && owner.grid != null)
		{
			result = GetFullnessPercentage(owner.grid.gridX, owner.grid.gridY);
		}
		
		return result;
	}
   
   public float GetFullnessPercentage(int gridX, int gridY)
	{
		int sumShapeCount = 0;
		for (int i = 0; i < groceries.Count; i++)
		{
			sumShapeCount += groceries[i].GetShapeSize();
		}
		
		// A 3×4 grid holding shapes of sizes 2 and 3 gives 5 / 12 × 100 ≈ 41.7.
		float result = (float)sumShapeCount / (float) (gridX * gridY) * 100;
		
		return result;
	}
}
