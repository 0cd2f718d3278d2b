/*
 * Makes same-type groceries react to each other. While the player drags a grocery whose type is in
 * nemesisTypes, it finds that grocery's grid neighbours each frame. Any neighbour of the same
 * type, or the other half of a banana pair, plays a forced nervous animation, and so does the
 * dragged grocery. When gameplay ends in failure because of a group-groceries goal, every grocery
 * in the bag is broken in two timed passes, with the goal's type going first. The listener is
 * added in OnEnable and removed in OnDisable, so the failure sequence only starts while the
 * component is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class NemesisManager : MonoBehaviour
{
	[SerializeField]
	private List<GroceryType>		nemesisTypes;

	/// <summary>
	/// Scratch list reused every frame: GetNeighbors fills it through ref, and it is cleared after
	/// each scan so entries never carry over to the next frame.
	/// </summary>
	private List<BAG_Grocery>		neighborGroceries = new List<BAG_Grocery>();

	//-------------------------------------------------------------

	private void OnEnable()
	{
		EventManager.AddListener(OnGameplayFinished, EventKind.EventGameplayFinished);
	}

	//-------------------------------------------------------------

	private void OnDisable()
	{
		EventManager.RemoveListener(OnGameplayFinished, EventKind.EventGameplayFinished);
	}

	//-------------------------------------------------------------

	private void Update()
	{
		UpdateDraggedGrocery();
	}

	//-------------------------------------------------------------

	private void UpdateDraggedGrocery()
	{
		if( Managers.GroceryDrag.draggedGrocery != null )
		{
			bool	forceNervous = false;

			GroceryType	draggedGroceryType = Managers.GroceryDrag.draggedGrocery.groceryData.groceryType;

			if( nemesisTypes.Contains(draggedGroceryType) )
			{
				Managers.Game.currentShift.grid.GetNeighbors(Managers.GroceryDrag.draggedGrocery, ref neighborGroceries, true);

				for( int i = 0; i < neighborGroceries.Count; i++ )
				{
					GroceryType		neighborType = neighborGroceries[i].groceryData.groceryType;

					// BANANA_L and BANANA_R count as one type here, so dragging either half next
					// to the other half triggers the nervous reaction.
					if( neighborType == draggedGroceryType ||
						(neighborType == GroceryType.BANANA_L && draggedGroceryType == GroceryType.BANANA_R) ||
						(neighborType == GroceryType.BANANA_R && draggedGroceryType == GroceryType.BANANA_L) )
					{
						neighborGroceries[i].fragility.ForceNervousAnim();
						forceNervous = true;
					}
				}

				neighborGroceries.Clear();
			}

			if( forceNervous )
			{
				Managers.GroceryDrag.draggedGrocery.fragility.ForceNervousAnim();
			}
		}
	}

	//-------------------------------------------------------------

	private System.Collections.IEnumerator DoFailureAnim(BAG_GoalGroupGroceries goal)
	{
		yield return null;

		GroceryType		gType = GroceryType.NONE;

		if( goal != null )
		{
			gType = goal.GetGroup().groceries[0];
		}

		Bag					bag = Managers.Game.currentShift.bag;
		List<GroceryData>	groceries = bag.bagData.groceries;

		// break true nemesis groceries first
		for( int i = 0; i < groceries.Count; i++ )
		{
			if( groceries[i].groceryType == gType )
			{
				groceries[i].owner.fragility.PlayBrokenGroceryVFX();
				groceries[i].owner.ExplodeFromBag();
			}

			// The delay runs on every index, matched or not, so each pass takes count × 0.05 s.
			// With 8 groceries the two passes together last about 0.8 s.
			yield return new WaitForSeconds(0.05f);
		}

		// then break non-nemesis nemeses
		for( int i = 0; i < groceries.Count; i++ )
		{
			if( groceries[i].groceryType != gType )
			{
				groceries[i].owner.fragility.PlayBrokenGroceryVFX();
				groceries[i].owner.ExplodeFromBag();
			}

			yield return new WaitForSeconds(0.05f);
		}
	}

	//-------------------------------------------------------------

	private void OnGameplayFinished(EventBase evt)
	{
		bool	success = (bool)evt.userInfo;

		if( success == false )
		{
			BAG_Goal	goal = Managers.Game.currentShift.failureCondition;

			// GetType equality matches only this exact class, not classes derived from it.
			if( goal != null && goal.GetType() == typeof(BAG_GoalGroupGroceries) )
			{
				StartCoroutine( DoFailureAnim((BAG_GoalGroupGroceries)goal) );
			}
		}
	}
}
