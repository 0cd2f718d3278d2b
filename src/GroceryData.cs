/*
 * The data of one grocery: its type, its orientation, whether it is broken, the BAG_Grocery that
 * owns it, and its shape on the bag's grid (width, height and the cells it fills, in the current
 * orientation or a given one).
 */
using UnityEngine;

[System.Serializable]
public class GroceryData
{
	[HideInInspector] public BAG_Grocery owner;
	public GroceryType groceryType;
	public Orientation orientation;
	public bool isBroken;
	
	/// <summary>
	/// The shape as authored upright, top row first: '1' marks a cell the grocery fills.
	/// </summary>
	public string[] shape = { "1" };
	
	public int GetShapeWidth()
	{
		return GetShapeWidth(orientation);
	}
	
	public int GetShapeHeight()
	{
		return GetShapeHeight(orientation);
	}
	
	/// <summary>
	/// LEFT and RIGHT are quarter turns, so they swap width and height.
	/// </summary>
	public int GetShapeWidth(Orientation shapeOrientation)
	{
		return IsQuarterTurn(shapeOrientation) ? AuthoredHeight() : AuthoredWidth();
	}
	
	public int GetShapeHeight(Orientation shapeOrientation)
	{
		return IsQuarterTurn(shapeOrientation) ? AuthoredWidth() : AuthoredHeight();
	}
	
	/// <summary>
	/// 1 where the shape fills cell (x, y) counted from its lower-left corner, otherwise 0.
	/// </summary>
	public int GetShapeValue(int x, int y)
	{
		return GetShapeValue(x, y, orientation);
	}
	
	/// <summary>
	/// LEFT turns the shape's top to the left (a quarter turn counter-clockwise), RIGHT to the
	/// right; DOWN is a half turn. Cells outside the shape give 0.
	/// </summary>
	public int GetShapeValue(int x, int y, Orientation shapeOrientation)
	{
		int w = AuthoredWidth(), h = AuthoredHeight();
		int ax = x, ay = y;
		switch (shapeOrientation)
		{
		case Orientation.DOWN:	ax = w - 1 - x; ay = h - 1 - y; break;
		case Orientation.LEFT:	ax = y; ay = h - 1 - x; break;
		case Orientation.RIGHT:	ax = w - 1 - y; ay = x; break;
		}
		if (ax < 0 || ay < 0 || ax >= w || ay >= h)
		{
			return 0;
		}
		string row = shape[h - 1 - ay];
		return ax < row.Length && row[ax] == '1' ? 1 : 0;
	}
	
	/// <summary>
	/// The number of cells the shape fills.
	/// </summary>
	public int GetShapeSize()
	{
		int size = 0;
		foreach (string row in shape)
		{
			size += row.Split('1').Length - 1;
		}
		return size;
	}
	
	private static bool IsQuarterTurn(Orientation o)
	{
		return o == Orientation.LEFT || o == Orientation.RIGHT;
	}
	
	private int AuthoredWidth()
	{
		int w = 0;
		foreach (string row in shape)
		{
			w = Mathf.Max(w, row.Length);
		}
		return w;
	}
	
	private int AuthoredHeight()
	{
		return shape.Length;
	}
}
