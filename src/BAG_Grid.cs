using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum Direction
{
	LEFT,
	RIGHT,
	BELOW,
	ABOVE
}

/// BAG_Grid controls the bag's internal data representation.
/// It is solely responsible for managing the 2D arrays within a bag,
/// keeping track of what `BAG_Grocery` occupies a given plane on the grid,
/// and maintaining an accurate representation of the bag as the player interacts
/// with it.

/// This class also does Grouping check on the data representation! Hurray!


public class BAG_Grid : MonoBehaviour{
	public BAG_Grocery[,] grid;
	public BAG_Grocery[,] reservedGrid;
	public int gridX = 8;
	public int gridY = 12;
	public int cellsAboveBag  = 2;

	private Bag bag;
	bool gridHasChanged = true;
	List<Vector3> validLocations = new List<Vector3>();

	bool isMinFull = false;
	float timer=0.0f;
	
	// Caches for optimization and simpler code
	private Transform _transform;
	private Bounds _temp_bounds = new Bounds();
	private Vector3 _temp_vector3 = new Vector3();

	//#################################################################################
	// Overridden MonoBehavior methods :: Public
	//#################################################################################


	void Awake(){
		grid = new BAG_Grocery[gridX,gridY+cellsAboveBag];
		reservedGrid = new BAG_Grocery[gridX,gridY+cellsAboveBag];
		_transform = transform;
		bag = transform.parent.GetComponent<Bag>();
		StartCoroutine(CheckBagFullness());
	}
	
	// Update is called once per frame
	void Update (){
		if(Managers.Game.currentShift != null && (Managers.Game.currentShift.gameplayState == GameplayState.INITPLACEMENT || Managers.Game.currentShift.gameplayState == GameplayState.PLACEMENT)){
			if(gridHasChanged){
				CheckGroupings();
				gridHasChanged = false;
			}
		}
		else if (Managers.Game.currentShift != null && Managers.Game.currentShift.gameplayState == GameplayState.BAGCHECK) {
			timer+=Time.deltaTime;
			if(timer>0.3f){
				CheckGroupings();
				timer = 0.0f;
			}
		}
	}

	/// LateUpdate happens after all other Update methods have been called.
	/// This ensures that all objects have correctly updated their positions,
	/// which prevents stale data in the grid representation.
	void LateUpdate() {
		UpdateGridState();
	}

	//#################################################################################
	// Custom messages declared by BAG_Grid :: Public
	//#################################################################################
	
	/// Used by other classes to tell BAG_Grid that the grid has changed since the
	/// last UpdateGrocery() call.
	public void GridHasChanged() {
		gridHasChanged = true;
	}

	//#################################################################################
	// Custom messages declared by BAG_Grid :: Private
	//#################################################################################

	/// Finds every grocery that is in the bag, and places its representation
	/// into the grid data structure if it exists. Also makes sure that the
	/// held grocery by the player is represented in the grid, as it's not
	/// stored in bagData while it's still in the player's hand.
	void UpdateGridState(){


		// Populate the Grid object with the new Grocery arrangement
		SyncGridRepresentations();
		List<GroceryData> bagged = bag.bagData.groceries;
		for(int i = 0; i < bagged.Count; i++) {
			if(Managers.Game.currentShift.gameplayState == GameplayState.BAGCHECK){
				bagged[i].owner.GetRendererBounds(out _temp_bounds);	
			}else{
				bagged[i].owner.GetColliderBounds(ref _temp_bounds);	
			}
			
			Vector3 boundsMin = _transform.InverseTransformPoint(_temp_bounds.min);

			// X and Y relative to the bounds of the bag, with only integer offsets
			int locationX = Mathf.FloorToInt(boundsMin.x+0.1f);
			int locationY = Mathf.FloorToInt(boundsMin.y+0.1f);
			
			int sizeY = bagged[i].GetShapeHeight();
			int sizeX = bagged[i].GetShapeWidth();
			
			for (int y = locationY; y < locationY + sizeY; y++) {
				for (int x = locationX; x < locationX + sizeX; x++) {
					int relativeX = x - locationX;
					int relativeY = y - locationY;
			
					if (bagged[i].GetShapeValue(relativeX, relativeY) == 1 &&
					    x >= 0 && y >= 0 && x < grid.GetLength(0) && y < grid.GetLength(1)
					    ) {
						if(Managers.GroceryDrag.draggedGrocery != null && Managers.GroceryDrag.draggedGrocery == bagged[i].owner){
							if(grid[x,y]==null){
							   	grid[x,y] = bagged[i].owner;
							}
						}else{
							grid[x,y] = bagged[i].owner;
						}
					}
				}
			}
		}

		// Finally, include the currently held grocery, if it exists
		if(Managers.GroceryDrag.IsDraggingGrocery() && !Managers.GroceryDrag.dropOnConveyor)
		{
			// Grid coordinates for ._transform.position are (0,0), so we
			// take the differenece between the grocery's position and the position of
			// its lowerleft corner, and translate that difference into the grid's
			// coordinates.
			Vector3 positionRelativeToGrid = 
				Managers.GroceryDrag.safePosition - Managers.GroceryDrag.draggedGrocery.lowerLeftToTransform;
			Vector3 holdingLocation = _transform.InverseTransformPoint(positionRelativeToGrid);
			int locationX = Mathf.FloorToInt(holdingLocation.x+0.1f);
			int locationY = Mathf.FloorToInt(holdingLocation.y+0.1f);

			for (int y = locationY; y < locationY + Managers.GroceryDrag.draggedGrocery.groceryData.GetShapeHeight(); y++) {
				for (int x = locationX; x < locationX + Managers.GroceryDrag.draggedGrocery.groceryData.GetShapeWidth(); x++) {
					int relativeX = x - locationX;
					int relativeY = y - locationY;
			
					if (Managers.GroceryDrag.draggedGrocery.groceryData.GetShapeValue(relativeX, relativeY) == 1 &&
					    x >= 0 && y >= 0 && x < grid.GetLength(0) && y < grid.GetLength(1)
					    ) {
						grid[x,y] = Managers.GroceryDrag.draggedGrocery;
					}
				}
			}
		}
	}
	
	// Every half second check to see if the bag is overly filled and post events saying so accordingly.
	private IEnumerator CheckBagFullness() {
		while(true){
			
			// Check the fullness of the bag.
			float fullnessPercent = bag.bagData.GetFullnessPercentage(gridX,gridY);
			if(fullnessPercent > bag.bagData.minimumFullnessPercent && !isMinFull && Managers.Game.currentShift.gameplayState != GameplayState.BAGCHECK){
				EventManager.FireEvent(new EventBase(EventKind.EventBagMinFull,fullnessPercent));
				isMinFull = true;
			}
			if(fullnessPercent < bag.bagData.minimumFullnessPercent && isMinFull){
				isMinFull = false;
			}
			
			if(fullnessPercent >= 100f){
				if(BAG_HUD.instance.bagButton != null){
					BAG_HUD.instance.bagButton.Press();
					
				}
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	
	}
	
	/// Returns a bounds object that matches the grid.
	public Bounds GetGridBounds(){
		
		// Construct the bounding box of the grid object
		Bounds gridBounds = new Bounds(transform.position, Vector3.zero);
		gridBounds.Encapsulate(
			new Vector3(
				transform.position.x + this.gridX,
				transform.position.y + this.gridY,
				transform.position.z)
		);
		Util.DrawBounds(gridBounds, false, Color.red, 1f);
		return gridBounds;
	}

	// Calculates the topmost row of a grocery using its collider bounds
	public int GetTopRow(BAG_Grocery grocery) {
		return GetTopRow(grocery.GetColliderBounds());
	}

	// Calculates the topmost row within the bounds of this grid
	public int GetTopRow(Bounds bounds) {
		_temp_vector3 = _transform.InverseTransformPoint(bounds.max);

		// Subtract 1, as bounds are one unit taller than the actual grid squares
		return Mathf.RoundToInt(_temp_vector3.y) - 1;
	}

	// Calculates the bottommost row of a grocery using its collider bounds
	public int GetBottomRow(BAG_Grocery grocery) {
		return GetBottomRow(grocery.GetColliderBounds());
	}

	// Calculates the bottommost row within the bounds of this grid
	public int GetBottomRow(Bounds bounds) {
		// We use CeilToInt because the grid coordinates are at the 
		// lower-left corner of a square
		_temp_vector3 = _transform.InverseTransformPoint(bounds.min);
		return Mathf.CeilToInt(_temp_vector3.y);
	}

	// Calculates the rightmost column of a grocery using its collider bounds
	public int GetRightColumn(BAG_Grocery grocery) {
		return GetRightColumn(grocery.GetColliderBounds());
	}

	// Calculates the rightmost column within the bounds of this grid
	public int GetRightColumn(Bounds bounds) {
		_temp_vector3 = _transform.InverseTransformPoint(bounds.max);

		// Subtract 1, as bounds are one unit taller than the actual grid squares
		return Mathf.RoundToInt(_temp_vector3.x) - 1;
	}

	// Calculates the leftmost column of a grocery using its collider bounds
	public int GetLeftColumn(BAG_Grocery grocery) {
		return GetLeftColumn(grocery.GetColliderBounds());
	}

	// Calculates the leftmost column within the bounds of this grid
	public int GetLeftColumn(Bounds bounds) {
		// We use RoundToInt because the grid coordinates are at the 
		// lower-left corner of a square
		_temp_vector3 = _transform.InverseTransformPoint(bounds.min);
		return Mathf.RoundToInt(_temp_vector3.x);
	}

	public bool GetNearestValidGridPosition(Vector3 position, BAG_Grocery grocery, Orientation orientation, ref Vector3 nearestGridPosition) {

		// Get a list of valid grid positions
		List<Vector3> validPositions = GetValidGridPositions(grocery, orientation,new Vector2(0,0),new Vector2(gridX,gridY+2));
		if(validPositions.Count == 0) {
			return false;
		}

		// Find the closest one to the provided test position
		Vector3 closestPosition = validPositions[0];
		float closestSqrMagnitude = float.PositiveInfinity;
		for(int i = 0; i < validPositions.Count; i++) {
			float sqrMagnitude = (position - validPositions[i]).sqrMagnitude;
			if(sqrMagnitude < closestSqrMagnitude) {
				closestPosition = validPositions[i];
				closestSqrMagnitude = sqrMagnitude;
			}
		}
		nearestGridPosition = closestPosition;
		return true;
	}

	// Returns true if the position is free in the grid
	public bool IsPositionFree(Vector3 position, BAG_Grocery grocery) {
		
		grocery.GetColliderBounds(ref _temp_bounds);
		_temp_bounds.center = position - grocery.centerToTransform;
		Vector3 boundsMin = base.transform.InverseTransformPoint(_temp_bounds.min);
		Vector3 boundsMax = base.transform.InverseTransformPoint(_temp_bounds.max);

		// X and Y relative to the bounds of the bag, with only integer offsets
		int locationX = Mathf.FloorToInt(boundsMin.x + 0.05f);
		int locationY = Mathf.FloorToInt(boundsMin.y + 0.05f);
		int locationXEnd = Mathf.CeilToInt(boundsMax.x - 0.05f);
		int locationYEnd = Mathf.CeilToInt(boundsMax.y - 0.05f);
		
		for (int y = locationY; y < locationYEnd; y++) {
			for (int x = locationX; x < locationXEnd; x++) {
				int relativeX = x - locationX;
				int relativeY = y - locationY;
		
				if (x >= 0 && y >= 0 && x < grid.GetLength(0) && y < grid.GetLength(1) &&
				    grocery.groceryData.GetShapeValue(relativeX, relativeY) == 1 && 
				    grid[x, y] != null && grid[x, y] != grocery) {
					// Something's in the way!
					return false;
				}
			}
		}
		return true;
	}

	// Snaps the provided grocery to the grid
	public void SnapGroceryToGrid(BAG_Grocery grocery, bool horizontal, bool vertical) {
		Bounds groceryBounds = grocery.GetColliderBounds();
		Vector3 gridPosition = _transform.InverseTransformPoint(groceryBounds.min);

		// Snap the position to within bounds of the grid, and make sure it's at an integer position
		if(horizontal) {
			gridPosition.x = Mathf.Clamp(Mathf.RoundToInt(gridPosition.x), 0, gridX);
		}
		if(vertical) {
			gridPosition.y = Mathf.Clamp(Mathf.RoundToInt(gridPosition.y), 0, gridY + cellsAboveBag);
		}
		gridPosition.z = 0;

		// Go back to world coordinates
		Vector3 worldPosition = _transform.TransformPoint(gridPosition);
		// Finally, translate that grid position back into screen space, by adding the lowerLeftToTransform
		grocery._transform.position = worldPosition + grocery.lowerLeftToTransform;
	}

	// Snaps the provided position to the nearest integer grid position
	public Vector3 SnapPositionToGrid(Vector3 position, bool horizontal, bool vertical) {
		Vector3 gridPosition = _transform.InverseTransformPoint(position);

		// Make sure the position is at an integer position
		if(horizontal) {
			gridPosition.x = Mathf.RoundToInt(gridPosition.x);
		}
		if(vertical) {
			gridPosition.y = Mathf.RoundToInt(gridPosition.y);
		}

		// Go back to world coordinates
		Vector3 worldPosition = _transform.TransformPoint(gridPosition);
		return worldPosition;
	}

	public bool CanDropDown(BAG_Grocery grocery) {

		bool canDrop = true;
		bool doesContainGrocery = false;
		// Iterate from the top row to the bottom row
		for(int y = gridY + cellsAboveBag - 1; y >= 0; y--) {
			// And from left to right
			for(int x = 0; x < gridX; x++) {

				// If the row contains the grocery, see if there is space below it
				if(grid[x, y] == grocery) {
					doesContainGrocery = true;
					// Check if there is space below the grocery
					if(y - 1 >= 0) {
						if(grid[x, y - 1] == grocery) {
							continue;
						}else if(grid[x, y - 1] != null) {
							canDrop = false;
						}
					} else {
						// Reached the bottom row--can't drop it down anymore
						canDrop = false;
					}
				}
			}
		}

		// A grocery that isn't in the grid can't drop
		if(!doesContainGrocery) {
			canDrop = false;
		}
		return canDrop;
	}

	public void ReserveDropSpace(BAG_Grocery grocery) {
		// Iterate from the top row to the bottom row
		for(int y = gridY + cellsAboveBag - 1; y >= 0; y--) {
			// And from left to right
			for(int x = 0; x < gridX; x++) {

				// If the row contains the grocery, see if there is space below it
				if(grid[x, y] == grocery) {
					// Check if there is space below the grocery
					if(y - 1 >= 0) {
						if(grid[x, y - 1] == grocery) {
							continue;
						}else if(grid[x, y - 1] == null) {
							reservedGrid[x, y - 1] = grocery;
						}
					}
				}
			}
		}
	}

	// Clears any "reserved" (i.e. transforming) locations from the grid
	public void ClearReservedDropSpace(BAG_Grocery grocery) {
		for(int y = 0; y < gridY + cellsAboveBag; y++) {
			// And from left to right
			for(int x = 0; x < gridX; x++) {
				if(reservedGrid[x, y] == grocery) {
					reservedGrid[x, y] = null;
				}
			}
		}
	}

	// Returns the maximum number of cells the provided grocery can fall
	public int GetDistanceToGroceriesBelow(BAG_Grocery grocery) {
		int minDistance = 9999;

		// Iterate from the bottom row to the top row
		for(int y = 0; y < gridY + cellsAboveBag; y++) {
			// And from left to right
			for(int x = 0; x < gridX; x++) {

				int distance = 0;
				bool containsGrocery = false;

				// If the row contains the grocery, keep moving down and counting the distance
				if(grid[x, y] == grocery) {
					for(int i = y - 1; i >= 0; i--) {
						if(grid[x, i] == grocery) {
							// Found a part of itself in the way--skip this one
							containsGrocery = true;
							break;
						} else if(grid[x, i] != null) {
							// Found a grocery in the way
							break;
						}
						distance++;
					}
					if(!containsGrocery && distance < minDistance) {
						minDistance = distance;
					}
				}
			}
		}
		return minDistance;
	}

	public int GetEstimatedDistanceToGroceriesBelow(BAG_Grocery grocery, Bounds bounds) {

		int minDistance = 9999;
		Vector3 boundsTopLeft = _transform.InverseTransformPoint(new Vector3(bounds.min.x, bounds.max.y, 0));
		Vector3 boundsBottomLeft = _transform.InverseTransformPoint(bounds.min);

		// Iterate from left to right
		int startX = Mathf.FloorToInt(boundsTopLeft.x);
		int startY = Mathf.FloorToInt(boundsTopLeft.y);
		int boundsX = Mathf.FloorToInt(boundsBottomLeft.x);
		int boundsY = Mathf.FloorToInt(boundsBottomLeft.y);
		float endX = startX + grocery.groceryData.GetShapeWidth();
		for(int x = startX; x < endX; x++) {
			int distance = 0;
			// Iterate from the top row to the bottom row
			for(int y = startY - 1; y >= 0; y--) {

				// Calculate local coordinates for the grocery's shape
				int localX = x - boundsX;
				int localY = y - boundsY;

				// Check if the grid space is occupied by our own grocery
				if(localY >= 0 && grocery.groceryData.GetShapeValue(localX, localY) == 1) {
					distance = 0;
					continue;
				}

				// Check if there's anything in the way
				if(y < gridY + cellsAboveBag && x >= 0 && x < gridX && grid[x, y] != null && grid[x, y] != grocery) {
					break;
				}
				distance++;
			}

			// Check if it's the new minimum
			if(distance < minDistance) {
				minDistance = distance;
			}
		}

		return minDistance;
	}

	public void CheckGroupings() {
		Dictionary<BAG_Grocery, List<BAG_Grocery>> neighbors = new Dictionary<BAG_Grocery, List<BAG_Grocery>>();
		List<GroceryData> bagged = bag.bagData.groceries;

		// Populate the neighbors adjacency list
		for(int i = 0; i < bagged.Count; i++) {
			if(Managers.Game.currentShift.gameplayState == GameplayState.BAGCHECK && Managers.Game.currentShift.nemesisManager != null){
				neighbors.Add( bagged[i].owner, bagged[i].owner.touchingGroceries );
			}else{
				List<BAG_Grocery> temp = new List<BAG_Grocery>();
				GetNeighbors(bagged[i].owner, ref temp, false);
				neighbors.Add( bagged[i].owner, temp );
			}
		}
		
		// Perform the grouping check with the above adjacency list
		
		foreach(BAG_Goal goal in Managers.Game.currentShift.goals) {
			if(goal.GetType() == typeof(BAG_GoalGroupGroceries)) {
				Managers.Grouping.CheckGroupingGoal(neighbors, (BAG_GoalGroupGroceries)goal);
			}
		}
		
		bool successChange = false;
		// Check endConditionGoals
		foreach(BAG_Goal goal in Managers.Game.currentShift.endConditionGoals) {
			if(goal.GetType() == typeof(BAG_GoalGroupGroceries)) {
				if(successChange == false){
					successChange = Managers.Grouping.CheckGroupingGoal(neighbors, (BAG_GoalGroupGroceries)goal);	
				}else{
					Managers.Grouping.CheckGroupingGoal(neighbors, (BAG_GoalGroupGroceries)goal);	
				}
			}
		}
		
		// If we changed from a failing state to a succeeding state, early out,
		// don't fire group events as that will panic the player.
		if(successChange || Managers.Game.currentShift != null && Managers.Game.currentShift.IsShiftFailed()){
			return;
		}
		Managers.Grouping.CheckGroupings(neighbors);
	}



	// Gets all of the direct neighbors of the grocery, except for itself or ones that are currently being dragged
	public void GetNeighbors(BAG_Grocery grocery, ref List<BAG_Grocery> neighbors, bool includeDragged) {
		GetNeighbors(grocery, Direction.ABOVE, ref neighbors, includeDragged);
		GetNeighbors(grocery, Direction.RIGHT, ref neighbors, includeDragged);
		GetNeighbors(grocery, Direction.BELOW, ref neighbors, includeDragged);
		GetNeighbors(grocery, Direction.LEFT, ref neighbors, includeDragged);
	}

	// Gets the direct neighbor in a certain direction of the grocery, except for itself or ones that are currently being dragged
	public void GetNeighbors(BAG_Grocery grocery, Direction direction, ref List<BAG_Grocery> neighbors, bool includeDragged) {

		BAG_Grocery neighbor = null;

		// Iterate over each grid location
		for(int x = 0; x < gridX; x++) {
			for(int y = 0; y < gridY; y++) {

				// If the position contains the grocery, check in the given direction
				if(grid[x, y] == grocery) {
					switch(direction) {
						case Direction.RIGHT:
							if(x + 1 < gridX) {
								neighbor = grid[x + 1, y];
							} break;
						case Direction.LEFT:
							if(x - 1 >= 0) {
								neighbor = grid[x - 1, y];
							} break;
						case Direction.ABOVE:
							if(y + 1 < gridY) {
								neighbor = grid[x, y + 1];
							} break;
						case Direction.BELOW:
							if(y - 1 >= 0) {
								neighbor = grid[x, y - 1];
							} break;
					}
					if(neighbor != null && neighbor != grocery && !neighbors.Contains(neighbor)) {
						if(includeDragged) {
							neighbors.Add(neighbor);	
						} else if(Managers.GroceryDrag.draggedGrocery == null || Managers.GroceryDrag.draggedGrocery != neighbor) {
							neighbors.Add(neighbor);
						}
					}
				}
			}
		}
	}

	public List<BAG_Grocery> GetGroceriesBelow(BAG_Grocery grocery) {

		// Get the columns
		int startX = GetLeftColumn(grocery);
		startX = Mathf.Clamp(startX, 0, gridX - 1);
		int endX = GetRightColumn(grocery);
		endX = Mathf.Clamp(endX, 0, gridX - 1);

		int startY = GetBottomRow(grocery);
		startY = Mathf.Clamp(startY, 0, gridY - 1);

		List<BAG_Grocery> groceriesBelow = new List<BAG_Grocery>();

		// Find the minimum row between the columns
		int minRow = 0;
		for(int x = startX; x <= endX; x++) {
			for(int y = startY - 1; y >= 0; y--) {
				if(grid[x, y] != null && grid[x, y] != grocery) {
					if(y > minRow) {
						minRow = y;
					}
					break;
				}
			}
		}

		// Iterate over the minimum row, adding the groceries found
		for (int x = startX; x <= endX; x++) {
			for (int y = startY - 1; y >= 0; y--) {
				if(grid[x, y] != null && grid[x, y] != grocery) {
					if(y == minRow) {
						if(!groceriesBelow.Contains(grid[x, y])) {
							groceriesBelow.Add(grid[x, y]);
						}
					}
					break;
				}
			}
		}

		return groceriesBelow;
	}

	// Gets all the groceries in a certain direction by a certain grid distance, except the grocery itself
	// gridDistance = 1 would find only the immediate neighbors, excluding diagonals
	public List<BAG_Grocery> GetGroceriesInDirection(BAG_Grocery grocery, Direction direction, int gridDistance) {
		List<BAG_Grocery> resultGroceries = new List<BAG_Grocery>();

		// Get the columns, extending to the edge of the grid
		int startX = GetLeftColumn(grocery);
		startX = Mathf.Clamp(startX, 0, gridX);
		int endX = GetRightColumn(grocery) + 1;
		endX = Mathf.Clamp(endX, 0, gridX);
		
		Vector3 boundsLowerLeft = _transform.InverseTransformPoint(grocery.GetColliderBounds().min);
		int startY = Mathf.RoundToInt(boundsLowerLeft.y);
		startY = Mathf.Clamp(startY, 0, gridY);
		int endY = GetTopRow(grocery) + 1;
		endY = Mathf.Clamp(endY, 0, gridY);

		// Find the bounds to look for neighbors
		Vector2 regionMin = Vector2.zero;
		Vector2 regionMax = Vector2.zero;
		if(direction == Direction.ABOVE) {
			regionMin = new Vector2(startX, endY);
			regionMax = new Vector2(endX, endY + gridDistance);
		} else if(direction == Direction.BELOW) {
			regionMin = new Vector2(startX, startY - gridDistance);
			regionMax = new Vector2(endX, startY);
		} else if(direction == Direction.LEFT) {
			regionMin = new Vector2(startX - gridDistance, startY);
			regionMax = new Vector2(startX, endY);
		} else if(direction == Direction.RIGHT) {
			regionMin = new Vector2(endX, startY);
			regionMax = new Vector2(endX + gridDistance, endY);
		}

		for(int x = (int)regionMin.x; x < (int)regionMax.x; x++) {
			for(int y = (int)regionMin.y; y < (int)regionMax.y; y++) {
				int boundsX = Mathf.Clamp(x, 0, gridX - 1);
				int boundsY = Mathf.Clamp(y, 0, gridY - 1);
				if(grid[boundsX, boundsY] != null && grid[boundsX, boundsY] != grocery && !resultGroceries.Contains(grid[boundsX, boundsY])) {
					resultGroceries.Add(grid[boundsX, boundsY]);
				}
			}
		}
		return resultGroceries;
	}

	// Gets all the groceries within a radius of the provided gridRadius, except the grocery itself
	// gridRadius = 1 would find only the immediate neighbors
	public List<BAG_Grocery> GetGroceriesInRadius(BAG_Grocery grocery, int gridRadius) {
		List<BAG_Grocery> resultGroceries = new List<BAG_Grocery>();

		// Get the columns, extending to the edge of the grid
		int startX = GetLeftColumn(grocery);
		startX = Mathf.Clamp(startX, 0, gridX);
		int endX = GetRightColumn(grocery) + 1;
		endX = Mathf.Clamp(endX, 0, gridX);
		
		Vector3 boundsLowerLeft = _transform.InverseTransformPoint(grocery.GetColliderBounds().min);
		int startY = Mathf.RoundToInt(boundsLowerLeft.y);
		startY = Mathf.Clamp(startY, 0, gridY);
		int endY = GetTopRow(grocery) + 1;
		endY = Mathf.Clamp(endY, 0, gridY);

		// Find the bounds to look for neighbors
		Vector2 regionMin = new Vector2(startX - gridRadius, startY - gridRadius);
		Vector2 regionMax = new Vector2(endX + gridRadius, endY + gridRadius);

		for(int x = (int)regionMin.x; x < (int)regionMax.x; x++) {
			for(int y = (int)regionMin.y; y < (int)regionMax.y; y++) {
				int boundsX = Mathf.Clamp(x, 0, gridX - 1);
				int boundsY = Mathf.Clamp(y, 0, gridY - 1);
				if(grid[boundsX, boundsY] != null && grid[boundsX, boundsY] != grocery && !resultGroceries.Contains(grid[boundsX, boundsY])) {
					resultGroceries.Add(grid[boundsX, boundsY]);
				}
			}
		}
		return resultGroceries;
	}

	// Resets the grid to match the reserved groceries before it is rebuilt
	private void SyncGridRepresentations() {
		for(int y=0; y < grid.GetLength(1); y++) {
			for(int x=0; x < grid.GetLength(0); x++) {
				grid[x, y] = reservedGrid[x, y];
			}
		}
	}

	// Returns all valid locations on the grid, so a grocery can be snapped to the
	// nearest valid location. Equivalent of ignoring bounds restriction
	private List<Vector3> GetValidGridPositions(BAG_Grocery grocery, Orientation orientation) {
		return GetValidGridPositions(grocery, orientation, Vector2.zero, new Vector2(gridX, gridY));
	}

	// Returns all valid locations on the grid, with the given restriction so
	// the grocery can fit in between the bottom row--tightCage--and the top
	// of the grid
	private List<Vector3> GetValidGridPositions(BAG_Grocery grocery, Orientation orientation, Vector2 min, Vector2 max) {
		validLocations.Clear();
		int groceryWidth = grocery.groceryData.GetShapeWidth(orientation);
		int groceryHeight = grocery.groceryData.GetShapeHeight(orientation);
		for(int x = (int)min.x; x <= (int)max.x - groceryWidth; x++) {
			for(int y = (int)min.y; y <= (int)max.y - groceryHeight; y++) {
				if(IsPositionValidForGrocery(grocery, orientation, x, y, groceryWidth, groceryHeight)) {
					// convert the valid local position back to world position
					Vector3 validPosition = new Vector3(x, y, 0);

					// Get the lower left translated to world coords
					validPosition += grocery.lowerLeftToTransform;
					validPosition = base.transform.TransformPoint(validPosition);

					validLocations.Add(validPosition);
				}
			}
		}
		return validLocations;
	}

	// Returns true if the grocery can be placed in this valid position. 
	private bool IsPositionValidForGrocery(BAG_Grocery grocery, Orientation orientation, int locationX, int locationY, int sizeX, int sizeY) {

		// Keep track if the position is completely out of bounds
		bool completelyOutsideBounds = false;

		for (int x = locationX; x < locationX + sizeX; x++) {
			for (int y = locationY; y < locationY + sizeY; y++) {

				// Relative to the objects' local coordinates
				int relativeX = x - locationX;
				int relativeY = y - locationY;

				// Check the bounds
				if(x >= gridX || y >= gridY) {
					// If the position goes above the grid, it's not valid
					if(y >= gridY + cellsAboveBag) {
						return false;
					} else {
						// If the position is still reachable, as it fits at the topmost grid row
						completelyOutsideBounds = true;
					}
				} else {

					// If there's already a grocery in that space, it's not valid
					if(grocery.groceryData.GetShapeValue(relativeX, relativeY, orientation) == 1 &&
						grid[x, y] != null && grid[x,y] != grocery) {
						return false;
					}

					// If another grocery has reserved that space, it's not valid
					if(grocery.groceryData.GetShapeValue(relativeX, relativeY, orientation) == 1 &&
						reservedGrid[x, y] != null && reservedGrid[x,y] != grocery) {
						return false;
					}
				}
			}
		}

		// Reset the outside bounds flag if the farthest down the grocery could fall is still bounded
		if(completelyOutsideBounds) {
			Bounds bounds = grocery.GetColliderBounds();
			bounds.center = _transform.TransformPoint(
					new Vector3(locationX, locationY, 0)
				) + (bounds.center - bounds.min);
			int bottomOfGrocery = locationY + grocery.groceryData.GetShapeHeight() - 1;

			// Get the minimum distance to the grocery below it
			int distance = GetEstimatedDistanceToGroceriesBelow(grocery, bounds);
			int distanceAllowed = bottomOfGrocery - (gridY - 1);

			// If the position is too small to get the grocery off the top, it's not valid
			if(distance < distanceAllowed) {
				return false;
			}
		}

		return true;
	}


}
