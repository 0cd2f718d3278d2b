/*
 * A grocery in play: it rides the conveyor, is dragged into the bag, lands on the bag's grid and
 * can break. It carries its GroceryData (type, orientation, shape), its fragility and face
 * animation, and reports its bounds to the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class BAG_Grocery : MonoBehaviour
{
	public Transform _transform;
	public GroceryData groceryData;
	public BAG_Fragility fragility;
	/// <summary>
	/// May be null: not every grocery has a face.
	/// </summary>
	public BAG_GroceryAnim groceryAnim;
	
	public bool falling;
	public bool doingGlowEffect;
	public bool notGameplayRelated;
	
	/// <summary>
	/// The groceries this one touches while the bag check runs its physics.
	/// </summary>
	public List<BAG_Grocery> touchingGroceries = new List<BAG_Grocery>();
	
	/// <summary>
	/// World offset from the collider bounds' lower-left corner to the transform's position.
	/// </summary>
	public Vector3 lowerLeftToTransform;
	/// <summary>
	/// World offset from the collider bounds' centre to the transform's position.
	/// </summary>
	public Vector3 centerToTransform;
	
	#region Bounds
	
	public Bounds GetColliderBounds()
	{
		return new Bounds();
	}
	
	public void GetColliderBounds(ref Bounds bounds)
	{
	}
	
	public void GetRendererBounds(out Bounds bounds)
	{
		bounds = new Bounds();
	}
	
	#endregion
	
	#region Methods
	
	public void GotoState(GroceryState state)
	{
	}
	
	public void SetPhysics(bool enable)
	{
	}
	
	public void PerformGlowEffect(float delay)
	{
	}
	
	public void Break()
	{
	}
	
	public void ExplodeFromBag()
	{
	}
	
	public void Destruct()
	{
	}
	
	#endregion
}
