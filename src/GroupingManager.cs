/*
 * Keeps the groupings a shift can score (see Group) and finds them among the groceries of a bag:
 * from an adjacency list of touching groceries it triggers every grouping it finds and checks the
 * grouping goals. Lives on the persistent grouping manager object that Managers creates.
 *
 * A grouping is a connected set of groceries, as many as the group lists, whose types fill the
 * group's list (ALL fills any type). Broken, falling and dragged groceries take no part, and a
 * BOTTOM_ALIGNED group needs its groceries on one bottom row. Group.Trigger then applies its own
 * rules (reuse and caps), so a grouping found again on a later check pays out only once.
 *
 * Because the manager outlives shifts, the shift resets the groupings when it starts
 * (ResetAllGroupings); the per-bag counts are reset here whenever a bag is finished.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupingManager : MonoBehaviour
{
	/// <summary>
	/// Groupings found in the same check play one after another, this many seconds apart.
	/// </summary>
	private const float TRIGGER_DELAY_STEP = 0.5f;
	
	public Group[] groups;
	
	public GameObject groupParticleVfx;
	/// <summary>
	/// Replaces groupParticleVfx in Valentines-themed builds.
	/// </summary>
	public GameObject valentinesParticleVfx;
	
	void OnEnable()
	{
		EventManager.AddListener(OnBagFinished, EventKind.EventBagFinished);
	}
	
	void OnDisable()
	{
		EventManager.RemoveListener(OnBagFinished, EventKind.EventBagFinished);
	}
	
	void OnBagFinished(EventBase evt)
	{
		for (int i = 0; i < groups.Length; i++) {
			groups[i].ResetBagTriggerCount();
		}
	}
	
	/// <summary>
	/// Triggers every grouping found, group by group in the order of groups. Nemesis groups count
	/// only in a shift with a nemesis manager, and a Frenzy shift counts only the groups meant for
	/// it.
	/// </summary>
	public void CheckGroupings(Dictionary<BAG_Grocery, List<BAG_Grocery>> neighbors)
	{
		BAG_BaseMode shift = Managers.Game.currentShift;
		float delay = 0.0f;
		for (int i = 0; i < groups.Length; i++) {
			Group group = groups[i];
			if (group.useInNemesis && shift.nemesisManager == null) {
				continue;
			}
			if (shift.levelType == LevelType.Frenzy && !group.useInFrenzy) {
				continue;
			}
			foreach (List<BAG_Grocery> grouping in FindGroupings(neighbors, group)) {
				if (group.Trigger(grouping, delay)) {
					delay += TRIGGER_DELAY_STEP;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true when the goal changes from failing to succeeding.
	/// </summary>
	/// <remarks>
	/// When the goal's group is found the goal hears GotGrouping. A nemesis goal then stops being
	/// achieved: its EndConditionsMet goes from true to false and this returns false.
	/// </remarks>
	public bool CheckGroupingGoal(Dictionary<BAG_Grocery, List<BAG_Grocery>> neighbors, BAG_GoalGroupGroceries goal)
	{
		if (FindGroupings(neighbors, goal.GetGroup()).Count == 0) {
			return false;
		}
		bool wasMet = goal.EndConditionsMet();
		goal.GotGrouping();
		return !wasMet && goal.EndConditionsMet();
	}
	
	public void ResetAllGroupings()
	{
		for (int i = 0; i < groups.Length; i++) {
			groups[i].Reset();
		}
	}
	
	#region Search
	
	List<List<BAG_Grocery>> FindGroupings(Dictionary<BAG_Grocery, List<BAG_Grocery>> neighbors, Group group)
	{
		List<List<BAG_Grocery>> found = new List<List<BAG_Grocery>>();
		if (group.groceries.Count == 0) {
			return found;
		}
		List<BAG_Grocery> grouping = new List<BAG_Grocery>();
		foreach (BAG_Grocery grocery in neighbors.Keys) {
			if (IsUsable(grocery) && Fits(group, grouping, grocery)) {
				grouping.Add(grocery);
				Grow(neighbors, group, grouping, found);
				grouping.Clear();
			}
		}
		return found;
	}
	
	/// <summary>
	/// Adds each neighbour that still fits the group's list until the grouping is complete. The same
	/// set reached in another order is kept once.
	/// </summary>
	void Grow(Dictionary<BAG_Grocery, List<BAG_Grocery>> neighbors, Group group, List<BAG_Grocery> grouping, List<List<BAG_Grocery>> found)
	{
		if (grouping.Count == group.groceries.Count) {
			if (IsAligned(group, grouping) && !Contains(found, grouping)) {
				found.Add(new List<BAG_Grocery>(grouping));
			}
			return;
		}
		for (int i = 0; i < grouping.Count; i++) {
			foreach (BAG_Grocery neighbor in neighbors[grouping[i]]) {
				if (!grouping.Contains(neighbor) && neighbors.ContainsKey(neighbor) && IsUsable(neighbor) && Fits(group, grouping, neighbor)) {
					grouping.Add(neighbor);
					Grow(neighbors, group, grouping, found);
					grouping.RemoveAt(grouping.Count - 1);
				}
			}
		}
	}
	
	/// <summary>
	/// True when the grouping with the grocery added can still fill the group's list: the groceries
	/// that exceed the list's count of their own type must not outnumber its ALL entries.
	/// </summary>
	static bool Fits(Group group, List<BAG_Grocery> grouping, BAG_Grocery grocery)
	{
		Dictionary<GroceryType, int> counts = new Dictionary<GroceryType, int>();
		counts[grocery.groceryData.groceryType] = 1;
		for (int i = 0; i < grouping.Count; i++) {
			GroceryType type = grouping[i].groceryData.groceryType;
			counts[type] = counts.ContainsKey(type) ? counts[type] + 1 : 1;
		}
		int excess = 0;
		foreach (KeyValuePair<GroceryType, int> count in counts) {
			excess += Mathf.Max(0, count.Value - Count(group.groceries, count.Key));
		}
		return excess <= Count(group.groceries, GroceryType.ALL);
	}
	
	static int Count(List<GroceryType> types, GroceryType type)
	{
		int count = 0;
		for (int i = 0; i < types.Count; i++) {
			if (types[i] == type) {
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Broken, falling and dragged groceries are in no grouping (as Group.IsGroupingValid rules).
	/// </summary>
	static bool IsUsable(BAG_Grocery grocery)
	{
		if (grocery.groceryData.isBroken || grocery.falling) {
			return false;
		}
		return !(Managers.GroceryDrag.IsDraggingGrocery() && Managers.GroceryDrag.draggedGrocery == grocery);
	}
	
	static bool IsAligned(Group group, List<BAG_Grocery> grouping)
	{
		if (group.positioning != Group.Positioning.BOTTOM_ALIGNED) {
			return true;
		}
		BAG_Grid grid = Managers.Game.currentShift.grid;
		int row = grid.GetBottomRow(grouping[0]);
		for (int i = 1; i < grouping.Count; i++) {
			if (grid.GetBottomRow(grouping[i]) != row) {
				return false;
			}
		}
		return true;
	}
	
	static bool Contains(List<List<BAG_Grocery>> found, List<BAG_Grocery> grouping)
	{
		foreach (List<BAG_Grocery> other in found) {
			bool same = true;
			for (int i = 0; i < grouping.Count && same; i++) {
				same = other.Contains(grouping[i]);
			}
			if (same) {
				return true;
			}
		}
		return false;
	}
	
	#endregion
}
