/*
 * The frenzy level's mode. It is the shift's mode while a frenzy level runs (FrenzyMode.inst, null
 * outside it), holds the frenzy resources, the leaderboard and the coin upsell, and queues the
 * frenzy tutorial cards.
 */
using UnityEngine;

public class FrenzyMode : BAG_BaseMode
{
	public static FrenzyMode inst;
	
	public FrenzyResources resources;
	/// <summary>
	/// Set by the leaderboard itself when it wakes.
	/// </summary>
	public FrenzyLeaderboard leaderboard;
	public FrenzyUpsell frenzyUpsell;
	
	public void QueueTutorialCards()
	{
	}
	
	public override bool ShouldSpawnNewBag()
	{
		return false;
	}
}
