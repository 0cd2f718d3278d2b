/*
 * Makes a grocery fragile: when the weight resting on it reaches its stress threshold a fragility
 * timer starts over it, and the grocery breaks if the load is still there when the timer runs out.
 *
 * Weight is counted in grid cells: each grocery at rest above it (found through the grid) weighs
 * its shape's size plus whatever rests on it in turn. A stress threshold of 0 makes it sturdy.
 */
using UnityEngine;

public class BAG_Fragility : MonoBehaviour
{
	public BAG_Grocery grocery;
	public bool fragilityEnabled = true;
	
	public float stressThreshold;
	public float weightFromAbove;
	
	/// <summary>
	/// Where the timer ring sits over the grocery, in its local space, when it stands up or down.
	/// </summary>
	public Vector3 fragilityTimerOffset;
	/// <summary>
	/// The same when the grocery lies on its right side (mirrored in x for the left side).
	/// </summary>
	public Vector3 fragilityTimerSidewaysOffset;
	
	/// <summary>
	/// Seconds a load can rest on the grocery before it breaks.
	/// </summary>
	public float stressTime = 3f;
	public GameObject fragilityTimerPrefab;
	public GameObject brokenGroceryVFX;
	
	/// <summary>
	/// Seconds the nervous face stays after the last ForceNervousAnim.
	/// </summary>
	public float nervousTime = 0.1f;
	
	private BAG_FragilityTimer fragilityTimer;
	private bool forcedNervous;
	private float forcedNervousUntil;
	
	void Update()
	{
		weightFromAbove = grocery.state == GroceryState.BAGGED ? GetWeightFromAbove(grocery) : 0f;
		
		if (fragilityEnabled && stressThreshold > 0f && weightFromAbove >= stressThreshold)
		{
			if (fragilityTimer == null)
			{
				GameObject timerGO = Instantiate(fragilityTimerPrefab, transform.TransformPoint(fragilityTimerOffset) + Vector3.back * 4f, Quaternion.identity) as GameObject;
				fragilityTimer = timerGO.GetComponent<BAG_FragilityTimer>();
				fragilityTimer.StartTimer(stressTime, this);
				grocery.groceryAnim.PlayFaceAnim(ReactionType.LookUp);
			}
		}
		else if (fragilityTimer != null)
		{
			fragilityTimer.CancelTimer();
			fragilityTimer = null;
		}
		
		if (forcedNervous && Time.time > forcedNervousUntil)
		{
			forcedNervous = false;
			if (fragilityTimer == null)
			{
				grocery.groceryAnim.StopFaceAnim(ReactionType.LookUp);
			}
		}
	}
	
	/// <summary>
	/// Only groceries whose top row is higher count, so a grocery is never its own load.
	/// </summary>
	float GetWeightFromAbove(BAG_Grocery below)
	{
		float weight = 0f;
		int belowTopRow = grocery.grid.GetTopRow(below);
		foreach (BAG_Grocery above in grocery.grid.GetGroceriesInDirection(below, Direction.ABOVE, 1))
		{
			if (above.state == GroceryState.BAGGED && grocery.grid.GetTopRow(above) > belowTopRow)
			{
				weight += above.groceryData.GetShapeSize() + GetWeightFromAbove(above);
			}
		}
		return weight;
	}
	
	/// <summary>
	/// Shows the nervous face for a moment; called every frame to keep it.
	/// </summary>
	public void ForceNervousAnim()
	{
		if (grocery.groceryAnim != null)
		{
			grocery.groceryAnim.PlayFaceAnim(ReactionType.LookUp);
			forcedNervous = true;
			forcedNervousUntil = Time.time + nervousTime;
		}
	}
	
	public void PlayBrokenGroceryVFX()
	{
		Instantiate(brokenGroceryVFX, transform.position, Quaternion.identity);
	}
}
