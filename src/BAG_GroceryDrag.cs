/*
 * Lets the player pick up a grocery and drag it over the bag's grid or back onto the conveyor.
 * Lives on the persistent drag manager object that Managers creates.
 *
 * Input is read from Input.touches while the shift is in placement and not paused. A touch that
 * begins on a grocery riding the conveyor, or resting in the current bag, picks it up (a raycast
 * against the Grocery layer); the grocery then follows that finger, keeping its offset from it.
 * Another finger touching down meanwhile turns it a quarter turn counter-clockwise. When the
 * finger lifts, the grocery goes back onto the belt if it is over the belt, otherwise to the
 * nearest valid grid position, from where it falls onto what is below. A grocery taken from the
 * bag can only go back into the bag.
 */
using UnityEngine;

public class BAG_GroceryDrag : MonoBehaviour
{
	/// <summary>
	/// The grocery being held, or null.
	/// </summary>
	public BAG_Grocery draggedGrocery;
	
	/// <summary>
	/// True while the held grocery would be dropped back onto the conveyor.
	/// </summary>
	public bool dropOnConveyor;
	
	/// <summary>
	/// The world position the held grocery's transform would land at if dropped now.
	/// </summary>
	public Vector3 safePosition;
	
	/// <summary>
	/// The held grocery's z, in front of the bag and the belt.
	/// </summary>
	public float holdDepth = -1f;
	
	private int holdingFingerId;
	private Vector3 holdOffset;
	private bool pickedFromBag;
	private Vector3 pickPosition;
	private Orientation pickOrientation;
	/// <summary>
	/// False while no grid position fits the held grocery.
	/// </summary>
	private bool hasSafePosition;
	
	void Update()
	{
		BAG_BaseMode shift = Managers.Game.currentShift;
		if (shift == null || Time.timeScale == 0f || (shift.gameplayState != GameplayState.PLACEMENT && shift.gameplayState != GameplayState.INITPLACEMENT))
		{
			return;
		}
		
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				if (draggedGrocery == null)
				{
					PickGrocery(touch);
				}
				else if (touch.fingerId != holdingFingerId)
				{
					draggedGrocery.RotateQuarterTurn();
					UpdateSafePosition();
				}
			}
			else if (draggedGrocery != null && touch.fingerId == holdingFingerId)
			{
				HoldGrocery(touch.position);
				
				if (touch.phase == TouchPhase.Ended)
				{
					DropGrocery();
				}
				else if (touch.phase == TouchPhase.Canceled)
				{
					StopDragging();
				}
			}
		}
	}
	
	public bool IsDraggingGrocery()
	{
		return draggedGrocery != null;
	}
	
	/// <summary>
	/// Lets go of the held grocery: it goes back where it was picked up, as it was turned then.
	/// </summary>
	public void StopDragging()
	{
		if (draggedGrocery == null)
		{
			return;
		}
		
		BAG_Grocery grocery = draggedGrocery;
		draggedGrocery = null;
		ReturnGrocery(grocery);
	}
	
	void PickGrocery(Touch touch)
	{
		RaycastHit hit;
		if (!Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Grocery")))
		{
			return;
		}
		
		BAG_Grocery grocery = hit.collider.GetComponent<BAG_Grocery>();
		Bag bag = Managers.Game.currentShift.bag;
		pickedFromBag = grocery.state == GroceryState.BAGGED && bag != null && bag.bagData.groceries.Contains(grocery.groceryData);
		if (grocery.state != GroceryState.CONVEYOR && !pickedFromBag)
		{
			return;
		}
		
		draggedGrocery = grocery;
		holdingFingerId = touch.fingerId;
		pickPosition = grocery._transform.position;
		pickOrientation = grocery.groceryData.orientation;
		holdOffset = pickPosition - Camera.main.ScreenToWorldPoint(touch.position);
		holdOffset.z = 0f;
		
		grocery.GotoState(GroceryState.DRAGGED);
		HoldGrocery(touch.position);
	}
	
	void HoldGrocery(Vector2 screenPosition)
	{
		Vector3 position = Camera.main.ScreenToWorldPoint(screenPosition) + holdOffset;
		position.z = holdDepth;
		draggedGrocery._transform.position = position;
		
		UpdateSafePosition();
	}
	
	void UpdateSafePosition()
	{
		BAG_BaseMode shift = Managers.Game.currentShift;
		Vector3 position = draggedGrocery._transform.position;
		position.z = shift.grid.transform.position.z;
		
		dropOnConveyor = !pickedFromBag && shift.conveyor.IsOverBelt(position);
		hasSafePosition = !dropOnConveyor && shift.grid.GetNearestValidGridPosition(position, draggedGrocery, draggedGrocery.groceryData.orientation, ref safePosition);
		
		// Nothing in the bag fits it: it can only go back where it came from
		if (!dropOnConveyor && !hasSafePosition)
		{
			dropOnConveyor = !pickedFromBag;
		}
	}
	
	void DropGrocery()
	{
		BAG_Grocery grocery = draggedGrocery;
		draggedGrocery = null;
		
		if (dropOnConveyor)
		{
			Managers.Game.currentShift.conveyor.PutOnBelt(grocery);
		}
		else if (hasSafePosition)
		{
			grocery.PlaceInBag(safePosition, Managers.Game.currentShift.grid);
		}
		else
		{
			ReturnGrocery(grocery);
		}
	}
	
	void ReturnGrocery(BAG_Grocery grocery)
	{
		grocery.SetOrientation(pickOrientation);
		grocery._transform.position = pickPosition;
		
		if (pickedFromBag)
		{
			grocery.PlaceInBag(pickPosition, grocery.grid);
		}
		else
		{
			Managers.Game.currentShift.conveyor.PutOnBelt(grocery);
		}
	}
}
