/*
 * Grouping medal goal that keeps one flag. Normally a grouping makes the goal achieved; in nemesis
 * mode the goal starts achieved and a grouping takes it away. A grouping is detected from a
 * matching grocery-grouping event, from a direct call to GotGrouping, or from the grouping
 * manager's trigger count for selectedGroup. Both the medal and end conditions return this flag.
 */
using System;
using UnityEngine;

[AddComponentMenu("BagIt_Goals/Group Groceries")]
public class BAG_GoalGroupGroceries : BAG_Goal {
	[HideInInspector]
	public bool useCustomGroup;
	
	[HideInInspector]
	public Group predefinedGroup;
	
	[HideInInspector]
	public int selectedGroup;
	
	[HideInInspector]
	public Group customGroup;
	
	public bool useNemesisGroup;

	private bool wasAchieved;

	#region MonoBehaviour

	void OnEnable() {
		EventManager.AddListener(OnGroceryGrouping, EventKind.EventGroceryGrouping);
		// Nemesis mode starts as met, so the medal holds unless the group is formed.
		if (useNemesisGroup) {
			wasAchieved = true;
		}
	}
	
	void OnDisable() {
		EventManager.RemoveListener(OnGroceryGrouping, EventKind.EventGroceryGrouping);
	}
	
	void OnGroceryGrouping(EventBase evt) {
		// Custom groups ignore the event and rely on GotGrouping being called.
		if (!useCustomGroup) {
			Group group = (Group) evt.userInfo;
			
			// Names are compared ignoring case, and the event payload is cast to Group.
			if (String.Compare(predefinedGroup.name, group.name, true) == 0) {
				if (useNemesisGroup) {
					wasAchieved = false;
				} else {
					wasAchieved = true;
				}
			}
		}
	}	
	
	public void GotGrouping() {
		if (useNemesisGroup) {
			wasAchieved = false;
		} else {
			wasAchieved = true;
		}
	}
	
	public Group GetGroup() {
		if (useCustomGroup) {
			return customGroup;
		} else {
			return predefinedGroup;
		}
	}
	
	#endregion
	
	public override bool MedalConditionsMet() {
		// This polls the grouping manager by selectedGroup index. It only changes the flag outside
		// nemesis mode, because in nemesis mode it would set false over false.
		if (!wasAchieved && !useCustomGroup && Managers.Grouping.groups[selectedGroup].levelTriggerCount > 0) {
			if (useNemesisGroup) {
				wasAchieved = false;
			} else {
				wasAchieved = true;
			}
		}
		return wasAchieved;
	}
	
	public override bool EndConditionsMet() {
		return wasAchieved;
	}

	public override GameObject GetMedalIcon() {
		return Settings.Gui.groupingMedalPrefab;
	}
}
