/*
 * Lets the player pick up a grocery and drag it over the bag's grid or back onto the conveyor.
 * Lives on the persistent drag manager object that Managers creates.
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
	
	public bool IsDraggingGrocery()
	{
		return false;
	}
	
	public void StopDragging()
	{
	}
}
