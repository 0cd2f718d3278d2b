/*
 * A grocery in play: it rides the conveyor, is dragged into the bag, lands on the bag's grid and
 * can break. It carries its GroceryData (type, orientation, shape), its fragility and face
 * animation, and reports its bounds to the grid.
 *
 * The transform's pivot is the centre of the shape's box, one world unit a cell. Its z rotation
 * gives the orientation: 0 not turned (NONE), 90 LEFT, 180 DOWN, 270 RIGHT. Dropped into a bag, it
 * falls one cell at a time, reserving the cells below through the grid, until it rests on what is
 * below; EventGroceryAdded is fired the first time it is dropped into a bag.
 */
using System.Collections;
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
	/// World offset from the collider bounds' lower-left corner to the transform's position (x and
	/// y: the z of 0 keeps a snapped grocery in the grid's plane).
	/// </summary>
	public Vector3 lowerLeftToTransform;
	/// <summary>
	/// World offset from the collider bounds' centre to the transform's position.
	/// </summary>
	public Vector3 centerToTransform;
	
	/// <summary>
	/// Where the grocery is: on the belt, held, falling or at rest in a bag, or asleep.
	/// </summary>
	public GroceryState state;
	/// <summary>
	/// The grid of the bag the grocery was dropped into; null before.
	/// </summary>
	public BAG_Grid grid;
	
	/// <summary>
	/// Cells a second a grocery falls through the grid.
	/// </summary>
	public float fallSpeed = 15f;
	/// <summary>
	/// Seconds a grouping's glow lasts once its delay has passed.
	/// </summary>
	public float glowDuration = 1f;
	
	private bool addedToBag;
	
	#region MonoBehaviour
	
	void Awake()
	{
		groceryData.owner = this;
		SetOrientation(GetOrientation(_transform.eulerAngles.z));
	}
	
	void Update()
	{
		// Something below was taken away or broke
		if (state == GroceryState.BAGGED && grid.CanDropDown(this))
		{
			GotoState(GroceryState.FALLING);
		}
		
		if (Managers.Game.currentShift.gameplayState == GameplayState.BAGCHECK && (state == GroceryState.BAGGED || state == GroceryState.FALLING))
		{
			touchingGroceries.Clear();
			grid.GetNeighbors(this, ref touchingGroceries, false);
		}
	}
	
	#endregion
	
	#region Bounds
	
	public Bounds GetColliderBounds()
	{
		Bounds bounds = new Bounds();
		GetColliderBounds(ref bounds);
		return bounds;
	}
	
	/// <summary>
	/// The shape's box in the current orientation: width × height cells, one cell deep.
	/// </summary>
	public void GetColliderBounds(ref Bounds bounds)
	{
		bounds.center = _transform.position - centerToTransform;
		bounds.size = new Vector3(groceryData.GetShapeWidth(), groceryData.GetShapeHeight(), 1f);
	}
	
	/// <summary>
	/// The art covers the shape's box, and no physics engine moves it away from its collider.
	/// </summary>
	public void GetRendererBounds(out Bounds bounds)
	{
		bounds = GetColliderBounds();
	}
	
	#endregion
	
	#region Orientation
	
	public static float GetRotationAngle(Orientation orientation)
	{
		switch (orientation)
		{
		case Orientation.LEFT:	return 90f;
		case Orientation.DOWN:	return 180f;
		case Orientation.RIGHT:	return 270f;
		}
		return 0f;
	}
	
	public static Orientation GetOrientation(float rotationAngle)
	{
		switch (Mathf.RoundToInt(rotationAngle / 90f) % 4)
		{
		case 1:	return Orientation.LEFT;
		case 2:	return Orientation.DOWN;
		case 3:	return Orientation.RIGHT;
		}
		return Orientation.NONE;
	}
	
	/// <summary>
	/// Turns the grocery about its centre and keeps its offsets current.
	/// </summary>
	public void SetOrientation(Orientation orientation)
	{
		groceryData.orientation = orientation;
		_transform.rotation = Quaternion.Euler(0f, 0f, GetRotationAngle(orientation));
		
		centerToTransform = Vector3.zero;
		lowerLeftToTransform = new Vector3(groceryData.GetShapeWidth() * 0.5f, groceryData.GetShapeHeight() * 0.5f, 0f);
	}
	
	/// <summary>
	/// A quarter turn counter-clockwise: not turned, LEFT, DOWN, RIGHT, then round again.
	/// </summary>
	public void RotateQuarterTurn()
	{
		SetOrientation(GetOrientation(GetRotationAngle(groceryData.orientation) + 90f));
	}
	
	#endregion
	
	#region Methods
	
	/// <summary>
	/// Puts the grocery at a valid position of the bag's grid and lets it fall onto what is below.
	/// </summary>
	public void PlaceInBag(Vector3 position, BAG_Grid bagGrid)
	{
		grid = bagGrid;
		_transform.position = position;
		
		if (!addedToBag)
		{
			addedToBag = true;
			EventManager.FireEvent(new EventGroceryAdded(groceryData));
		}
		
		grid.SnapGroceryToGrid(this, true, true);
		GotoState(GroceryState.FALLING);
	}
	
	public void GotoState(GroceryState newState)
	{
		if (state == GroceryState.FALLING)
		{
			StopCoroutine("Fall");
			grid.ClearReservedDropSpace(this);
			falling = false;
		}
		
		state = newState;
		
		if (newState == GroceryState.FALLING)
		{
			StartCoroutine("Fall");
		}
		else if (newState == GroceryState.SLEEP && rigidbody != null)
		{
			rigidbody.Sleep();
		}
	}
	
	/// <summary>
	/// The rigidbody only keeps state: no physics engine moves the groceries.
	/// </summary>
	public void SetPhysics(bool enable)
	{
		if (enable && rigidbody == null)
		{
			gameObject.AddComponent<Rigidbody>();
		}
		else if (!enable && rigidbody != null)
		{
			Destroy(rigidbody);
		}
	}
	
	public void PerformGlowEffect(float delay)
	{
		StartCoroutine(GlowEffect(delay));
	}
	
	public void Break()
	{
		groceryData.isBroken = true;
		GotoState(GroceryState.SLEEP);
		
		EventManager.FireEvent(new EventGroceryBroken(groceryData));
		
		fragility.PlayBrokenGroceryVFX();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Flies out of the bag; it stays in the bag's list.
	/// </summary>
	public void ExplodeFromBag()
	{
		notGameplayRelated = true;
		fragility.fragilityEnabled = false;
		GotoState(GroceryState.SLEEP);
		
		Vector3 away = new Vector3(Random.Range(-8f, 8f), Random.Range(6f, 12f), 0f);
		AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.By, away, EZAnimation.quadraticOut, 0.8f, 0f);
	}
	
	/// <summary>
	/// Removes the grocery as its bag leaves: it is not broken, and the bag's list is left alone.
	/// </summary>
	public void Destruct()
	{
		GotoState(GroceryState.SLEEP);
		Destroy(gameObject);
	}
	
	#endregion
	
	#region Coroutines
	
	IEnumerator Fall()
	{
		falling = true;
		
		// The grid takes the grocery in at its LateUpdate
		yield return null;
		
		while (grid.CanDropDown(this))
		{
			grid.ReserveDropSpace(this);
			
			Vector3 target = _transform.position + Vector3.down;
			while (_transform.position != target)
			{
				_transform.position = Vector3.MoveTowards(_transform.position, target, fallSpeed * Time.deltaTime);
				yield return null;
			}
			
			grid.ClearReservedDropSpace(this);
			grid.SnapGroceryToGrid(this, true, true);
			yield return null;
		}
		
		falling = false;
		state = GroceryState.BAGGED;
		// Landed: the grid looks for groupings again.
		grid.GridHasChanged();
	}
	
	IEnumerator GlowEffect(float delay)
	{
		doingGlowEffect = true;
		yield return new WaitForSeconds(delay + glowDuration);
		doingGlowEffect = false;
	}
	
	#endregion
}
