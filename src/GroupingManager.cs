/*
 * Keeps the groupings a shift can score (see Group) and finds them among the groceries of a bag:
 * from an adjacency list of touching groceries it triggers every grouping it finds and checks the
 * grouping goals. Lives on the persistent grouping manager object that Managers creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupingManager : MonoBehaviour
{
	public Group[] groups;
	
	public GameObject groupParticleVfx;
	/// <summary>
	/// Replaces groupParticleVfx in Valentines-themed builds.
	/// </summary>
	public GameObject valentinesParticleVfx;
	
	public void CheckGroupings(Dictionary<BAG_Grocery, List<BAG_Grocery>> neighbors)
	{
	}
	
	/// <summary>
	/// Returns true when the goal changes from failing to succeeding.
	/// </summary>
	public bool CheckGroupingGoal(Dictionary<BAG_Grocery, List<BAG_Grocery>> neighbors, BAG_GoalGroupGroceries goal)
	{
		return false;
	}
	
	public void ResetAllGroupings()
	{
	}
}
