/*
 * A customer in a shift: the source of the groceries the conveyor carries in. BeginCustomer and
 * EndCustomer bracket its turn, GetNextGroceryObject hands over its next grocery, and customerData
 * keeps the bags packed for it.
 */
using UnityEngine;

public class BAG_Customer : MonoBehaviour
{
	public CustomerData customerData = new CustomerData();
	
	/// <summary>
	/// The grocery prefabs the customer brings, in the order they go onto the conveyor.
	/// </summary>
	public GameObject[] groceries = new GameObject[0];
	
	private int nextGrocery;
	
	public void BeginCustomer()
	{
		nextGrocery = 0;
	}
	
	/// <summary>
	/// The turn is over: nothing more is handed out.
	/// </summary>
	public void EndCustomer()
	{
		nextGrocery = groceries.Length;
	}
	
	/// <summary>
	/// True while some of this customer's groceries have not been handed to the conveyor yet.
	/// </summary>
	public bool HasGroceries()
	{
		return nextGrocery < groceries.Length;
	}
	
	public GameObject GetNextGroceryObject()
	{
		return groceries[nextGrocery++];
	}
}
