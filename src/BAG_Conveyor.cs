/*
 * The belt that carries the customer's groceries towards the bag. The modes ask it whether it is
 * ready for the next grocery, give it one, and wait until nothing is left on it.
 */
using UnityEngine;

public class BAG_Conveyor : MonoBehaviour
{
	public bool ReadyToSpawnGrocery()
	{
		return false;
	}
	
	public void SpawnGrocery(GameObject groceryObject)
	{
	}
	
	/// <summary>
	/// True while something is still on the belt.
	/// </summary>
	public bool HasGroceries()
	{
		return false;
	}
}
