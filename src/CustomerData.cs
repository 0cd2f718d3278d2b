/*
 * What one customer leaves behind in a shift: the bags packed for it, which the medal goals read
 * after the shift.
 */
using System.Collections.Generic;

[System.Serializable]
public class CustomerData
{
	public List<BagData> bags = new List<BagData>();
}
