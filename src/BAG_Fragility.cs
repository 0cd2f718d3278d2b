/*
 * Makes a grocery fragile: when the weight resting on it reaches its stress threshold a fragility
 * timer starts over it, and the grocery breaks if the load is still there when the timer runs out.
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
	
	public void ForceNervousAnim()
	{
	}
	
	public void PlayBrokenGroceryVFX()
	{
	}
}
