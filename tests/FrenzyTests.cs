using System.IO;
using UnityEngine;
using Xunit;

public class FrenzyTests : Shifts
{
	private static FrenzyIntro Intro { get { return (FrenzyIntro)Object.FindObjectOfType(typeof(FrenzyIntro)); } }

	/// <summary>Challenge from the main menu, running until the frenzy intro takes input.</summary>
	private static void OpenFrenzyIntro()
	{
		BootToMainMenu();
		Tap(Menu.playButton);
		Tap(Menu.challengeButton);
		Assert.True(PlayerLoop.RunUntil(() => Intro != null && Intro.gameObject.activeSelf && Managers.Game.inputActive, 10f), "no frenzy intro");
		PlayerLoop.Frame();
	}

	[Fact]
	public void ChallengeShowsTheFrenzyIntroWithItsLeaderboardWhoseNextStartsTheRoundAndBackLeaves()
	{
		OpenFrenzyIntro();
		Assert.Same(FrenzyMode.inst, Shift);
		Assert.Same(Intro.leaderboardTransform, FrenzyMode.inst.leaderboard.transform.parent);

		Tap(Intro.nextButton);
		Assert.True(PlayerLoop.RunUntil(() => Shift.gameplayState == GameplayState.PLACEMENT, 10f), "the round did not start");
		Assert.False(Intro != null && Intro.gameObject.activeSelf);

		Restart();
		Tap(Menu.playButton);
		Tap(Menu.challengeButton);
		Assert.True(PlayerLoop.RunUntil(() => Intro != null && Managers.Game.inputActive, 10f), "no frenzy intro");
		PlayerLoop.Frame();
		Tap(Intro.backButton);
		Screens.WaitForState(GameState.MAIN_MENU);
		Assert.Null(FrenzyMode.inst);
		Assert.Empty(PlayerLoop.Errors);
	}

	private static int Coins()
	{
		CurrencyManager.SaveCurrencyData();
		return new DataFile(Path.Combine(SaveUtil.GetInternalDataPath(), "currency.txt")).GetInt("coins");
	}

	private static FrenzyPickup NextPickup(FrenzyPickup.FrenzyPickupType type)
	{
		FrenzyPickup found = null;
		Assert.True(PlayerLoop.RunUntil(() => (found = System.Array.Find((FrenzyPickup[])Object.FindObjectsOfType(typeof(FrenzyPickup)), p => p.pickupType == type)) != null, 20f), "no pickup came");
		PlayerLoop.Frame();
		return found;
	}

	[Fact]
	public void ARoundBagsGroceriesPaysItsPickupsAndEndsOnItsTimeLimitWithTheSceneryAtTheResults()
	{
		OpenFrenzyIntro();
		FrenzyEnvironment scenery = (FrenzyEnvironment)Object.FindObjectOfType(typeof(FrenzyEnvironment));
		Assert.Equal(20f, scenery.floorSand.transform.localPosition.x);
		Tap(Intro.nextButton);
		Assert.True(PlayerLoop.RunUntil(() => Shift.gameplayState == GameplayState.PLACEMENT, 10f), "the round did not start");
		Assert.Equal(0f, scenery.floorSand.transform.localPosition.x);

		BAG_Grocery g = NextOnBelt();
		Bag(g, 0, 0);
		Assert.Contains(g.groceryData, Shift.bag.bagData.groceries);

		// A tapped coin pays its coins; a time pickup adds its seconds.
		int coins = Coins();
		Tap(NextPickup(FrenzyPickup.FrenzyPickupType.COIN).GetComponent<UIButton3D>());
		Assert.Equal(coins + CurrencyManager.GetAmount("Pickup_SmallCoin_Collect"), Coins());
		BAG_GoalTimeLimit clock = (BAG_GoalTimeLimit)Object.FindObjectOfType(typeof(BAG_GoalTimeLimit));
		FrenzyPickup time = NextPickup(FrenzyPickup.FrenzyPickupType.TIME);
		float left = clock.GetTime();
		Tap(time.GetComponent<UIButton3D>());
		Assert.Equal(left + CurrencyManager.GetAmount("Pickup_Time_Collect"), clock.GetTime(), 1);

		// The big coin left alone floats off the top and collects itself for less.
		FrenzyPickup big = NextPickup(FrenzyPickup.FrenzyPickupType.COIN);
		coins = Coins();
		Assert.True(PlayerLoop.RunUntil(() => big == null, 20f), "the coin did not float away");
		Assert.Equal(coins + CurrencyManager.GetAmount("Pickup_BigCoin_AutoCollect"), Coins());

		WaitForResults();
		Assert.True(clock.GetTime() <= 0f);
		Assert.False(Shift.IsShiftFailed());
		Assert.Equal(-9.5f - 8f, scenery.floorSand.transform.localPosition.y, 2);
		Assert.True(scenery.goldRain.isPlaying);
		Assert.Empty(PlayerLoop.Errors);
	}
}
