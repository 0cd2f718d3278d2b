/*
 * The belt that carries the customer's groceries towards the bag. The modes ask it whether it is
 * ready for the next grocery, give it one, and wait until nothing is left on it.
 *
 * The belt starts at this object's position, its top at that height, and runs along direction for
 * length units. A grocery is put on at the start and carried at speed; one that passes the end
 * falls off and is lost. Once the customer has handed over everything and the last of it has come
 * to rest in the bag, broken or fallen off, EventFinalGrocerySettled is fired.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAG_Conveyor : MonoBehaviour
{
	public Vector3 direction = Vector3.left;
	public float length = 12f;
	/// <summary>
	/// Units a second.
	/// </summary>
	public float speed = 1.5f;
	/// <summary>
	/// How far the belt moves between two groceries put on it (centre to centre).
	/// </summary>
	public float spacing = 4f;
	
	/// <summary>
	/// The groceries on the belt or held from it.
	/// </summary>
	private List<BAG_Grocery> groceries = new List<BAG_Grocery>();
	private float travelSinceSpawn;
	private bool spawnedAny;
	private bool finalGrocerySettled;
	
	void Awake()
	{
		travelSinceSpawn = spacing;
	}
	
	void Update()
	{
		float step = speed * Time.deltaTime;
		travelSinceSpawn += step;
		
		groceries.RemoveAll(IsOffBelt);
		for (int i = groceries.Count - 1; i >= 0; i--)
		{
			BAG_Grocery grocery = groceries[i];
			if (grocery.state != GroceryState.CONVEYOR)
			{
				continue;
			}
			
			grocery._transform.position += direction * step;
			if (Vector3.Dot(grocery._transform.position - transform.position, direction) > length)
			{
				groceries.RemoveAt(i);
				EventManager.FireEvent(new EventGroceryFellOffConveyor(grocery.groceryData));
				Destroy(grocery.gameObject);
			}
		}
		
		CheckFinalGrocerySettled();
	}
	
	public bool ReadyToSpawnGrocery()
	{
		return travelSinceSpawn >= spacing;
	}
	
	public void SpawnGrocery(GameObject groceryObject)
	{
		GameObject groceryGO = Instantiate(groceryObject, transform.position, groceryObject.transform.rotation) as GameObject;
		PutOnBelt(groceryGO.GetComponent<BAG_Grocery>());
		
		travelSinceSpawn = 0f;
		spawnedAny = true;
	}
	
	/// <summary>
	/// True while something is still on the belt.
	/// </summary>
	public bool HasGroceries()
	{
		groceries.RemoveAll(IsOffBelt);
		return groceries.Count > 0;
	}
	
	/// <summary>
	/// Puts a grocery on the belt where it is along it (within the belt), standing on its top.
	/// </summary>
	public void PutOnBelt(BAG_Grocery grocery)
	{
		float along = Mathf.Clamp(Vector3.Dot(grocery._transform.position - transform.position, direction), 0f, length);
		
		grocery._transform.parent = transform;
		grocery._transform.position = transform.position + direction * along + Vector3.up * grocery.lowerLeftToTransform.y;
		grocery.GotoState(GroceryState.CONVEYOR);
		
		if (!groceries.Contains(grocery))
		{
			groceries.Add(grocery);
		}
	}
	
	/// <summary>
	/// True for a position within the belt's length, at or above its top.
	/// </summary>
	public bool IsOverBelt(Vector3 position)
	{
		Vector3 offset = position - transform.position;
		float along = Vector3.Dot(offset, direction);
		return along >= 0f && along <= length && offset.y >= 0f;
	}
	
	static bool IsOffBelt(BAG_Grocery grocery)
	{
		return grocery == null || (grocery.state != GroceryState.CONVEYOR && grocery.state != GroceryState.DRAGGED);
	}
	
	void CheckFinalGrocerySettled()
	{
		BAG_BaseMode shift = Managers.Game.currentShift;
		if (finalGrocerySettled || !spawnedAny || shift.customers[shift.currentCustomerIndex].HasGroceries() || HasGroceries() || Managers.GroceryDrag.IsDraggingGrocery())
		{
			return;
		}
		
		if (shift.bag != null)
		{
			foreach (GroceryData groceryData in shift.bag.bagData.groceries)
			{
				if (groceryData.owner.falling)
				{
					return;
				}
			}
		}
		
		finalGrocerySettled = true;
		EventManager.FireEvent(new EventBase(EventKind.EventFinalGrocerySettled));
	}
}
