/*
 * The frenzy level's mode: a multi bag shift against the clock on the frenzy scenery. It is the
 * shift's mode while a frenzy level runs (FrenzyMode.inst, null outside it). From its resources it
 * builds the scenery, the leaderboard, the intro with the currency display and the coin upsell;
 * it moves the scenery through its states, floats coin and time pickups up the screen during
 * play, and posts the round's score to Facebook.
 */
using System.Collections;
using UnityEngine;

public class FrenzyMode : BAG_MultiBagMode
{
	public static FrenzyMode inst;
	
	public FrenzyResources resources;
	/// <summary>
	/// Set by the leaderboard itself when it wakes.
	/// </summary>
	public FrenzyLeaderboard leaderboard;
	public FrenzyUpsell frenzyUpsell;
	/// <summary>
	/// Seconds between two pickups; they come in turn: small coin, big coin, time.
	/// </summary>
	public float pickupInterval = 4.0f;
	/// <summary>
	/// Pickups start below the screen, up to this far either side of its middle.
	/// </summary>
	public float pickupSpreadX = 5.0f;
	public float pickupStartY = -11.0f;
	
	private FrenzyEnvironment environment;
	private FrenzyIntro intro;
	
	protected override void Initialize()
	{
		inst = this;
		base.Initialize();
	}
	
	void OnDestroy()
	{
		if (inst == this)
		{
			inst = null;
		}
	}
	
	protected override void SetupEnvironment()
	{
		Managers.Audio.PlayMusicSequence("level.frenzy", null, resources.musicClips, true, 0.5f, false);
		environment = (Instantiate(resources.environmentPrefab) as GameObject).GetComponent<FrenzyEnvironment>();
		Instantiate(resources.leaderboardPrefab);
		frenzyUpsell = (Instantiate(resources.upsellScreenPrefab) as GameObject).GetComponent<FrenzyUpsell>();
		NewBag();
	}
	
	protected override IEnumerator ShowIntro()
	{
		intro = (Instantiate(resources.introPrefab) as GameObject).GetComponent<FrenzyIntro>();
		// The scenery takes its places on its first frame.
		yield return null;
		environment.SetState(FrenzyEnvironment.EnvironmentState.Intro);
		environment.ShowShip();
		intro.Show(OnIntroNext, OnIntroBack);
	}
	
	void OnIntroNext()
	{
		environment.HideShip();
		environment.SetState(FrenzyEnvironment.EnvironmentState.Gameplay);
		OnIntroPlay();
	}
	
	void OnIntroBack()
	{
		Managers.Game.SetState(GameState.MAIN_MENU);
	}
	
	protected override IEnumerator PlayShift()
	{
		StartCoroutine(SpawnPickups());
		yield return StartCoroutine(base.PlayShift());
	}
	
	IEnumerator SpawnPickups()
	{
		GameObject[] pickups = { resources.smallCoinPrefab, resources.bigCoinPrefab, resources.timePickupPrefab };
		for (int i = 0; ; i++)
		{
			yield return new WaitForSeconds(pickupInterval);
			if (shiftEnded)
			{
				yield break;
			}
			Vector3 position = new Vector3(Random.Range(-pickupSpreadX, pickupSpreadX), pickupStartY, -1.0f);
			Instantiate(pickups[i % pickups.Length], position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// The tentacles sweep the round away, the scenery turns to the results, and a higher score
	/// than the one on Facebook is posted and the player's rank recorded.
	/// </summary>
	protected override IEnumerator EndShift()
	{
		yield return StartCoroutine(base.EndShift());
		environment.TentacleSwipe();
		environment.SetState(FrenzyEnvironment.EnvironmentState.Results);
		FacebookControl.PostScore(Mathf.RoundToInt(starGoal.goalValue), delegate(bool success) {
			if (success)
			{
				leaderboard.RecordFacebookRankInfo();
			}
		});
	}
	
	public void QueueTutorialCards()
	{
		PopupCatalog.Popup_Tutorial_Welcome();
		PopupCatalog.Popup_Tutorial_Match345();
		PopupCatalog.Popup_Tutorial_Multiplier();
		PopupCatalog.Popup_Tutorial_Coins();
	}
}
