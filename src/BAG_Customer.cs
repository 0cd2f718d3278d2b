/*
 * A customer in a shift: the source of the groceries the conveyor carries in. BeginCustomer and
 * EndCustomer bracket its turn, GetNextGroceryObject hands over its next grocery, and customerData
 * keeps the bags packed for it.
 */
using UnityEngine;

public class BAG_Customer : MonoBehaviour
{
	public CustomerData customerData = new CustomerData();
	
	public void BeginCustomer()
	{
	}
	
	public void EndCustomer()
	{
	}
	
	/// <summary>
	/// True while some of this customer's groceries have not been handed to the conveyor yet.
	/// </summary>
	public bool HasGroceries()
	{
		return false;
	}
	
	public GameObject GetNextGroceryObject()
	{
		return null;
	}
}
