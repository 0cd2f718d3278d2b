/*
 * Drives the challenge mode in the running game loop. It goes from the main menu into the frenzy
 * intro, then through a timed round with pickups, then through the friends leaderboard using
 * Facebook data the test fills in. The helpers poll PlayerLoop.RunUntil with a time limit and fail
 * with a message when the limit runs out. Some of them then run one more frame before returning,
 * so the reached state has had a frame before anything is tapped.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class FrenzyTests : Shifts
{
	/// <summary>
	/// Looked up by type each time it is read, so it is null while no intro exists; callers check
	/// for that.
	/// </summary>
	private static FrenzyIntro Intro { get { return (FrenzyIntro)Object.FindObjectOfType(typeof(FrenzyIntro)); } }

	/// <summary>Challenge from the main menu, running until the frenzy intro takes input.</summary>
	private static void OpenFrenzyIntro()
	{
		Tap(Menu.playButton);
		Tap(Menu.challengeButton);
		WaitForFrenzyIntro();
	}

	private static void WaitForFrenzyIntro()
	{
		// Waits up to 10 seconds for the intro to exist and be active and for the game to accept
		// input, then runs one more frame.
		Assert.True(PlayerLoop.RunUntil(() => Intro != null && Intro.gameObject.activeSelf && Managers.Game.inputActive, 10f), "no frenzy intro");
		PlayerLoop.Frame();
	}

	[Fact]
	public void ChallengeShowsTheFrenzyIntroWithItsLeaderboardWhoseNextStartsTheRoundAndBackLeaves()
	{
		BootToMainMenu();
		OpenFrenzyIntro();
		Assert.Same(FrenzyMode.inst, Shift);
		Assert.Same(Intro.leaderboardTransform, FrenzyMode.inst.leaderboard.transform.parent);
		Tap(Intro.tutorialButton);
		// The tutorial button is expected to queue four popups.
		Assert.Equal(4, PopupManager.GetPopupQueueLength());

		Tap(Intro.nextButton);
		Assert.True(PlayerLoop.RunUntil(() => Shift.gameplayState == GameplayState.PLACEMENT, 10f), "the round did not start");
		// Once the round has started, the intro must no longer be active.
		Assert.False(Intro != null && Intro.gameObject.activeSelf);

		// The intro is opened again after a restart so that Back is checked on its own. Leaving
		// must tear down the mode, which leaves FrenzyMode.inst null.
		Restart();
		OpenFrenzyIntro();
		Tap(Intro.backButton);
		WaitForState(GameState.MAIN_MENU);
		Assert.Null(FrenzyMode.inst);
		Assert.Empty(PlayerLoop.Errors);
	}

	private static int Coins()
	{
		// Saves the currency first, so currency.txt in the internal data path holds the current
		// count before its coins key is read back.
		CurrencyManager.SaveCurrencyData();
		return new DataFile(Path.Combine(SaveUtil.GetInternalDataPath(), "currency.txt")).GetInt("coins");
	}

	private static FrenzyPickup NextPickup(FrenzyPickup.FrenzyPickupType type)
	{
		FrenzyPickup found = null;
		// Polls for up to 20 seconds for any FrenzyPickup of that type. The assignment inside the
		// predicate keeps the match in found.
		Assert.True(PlayerLoop.RunUntil(() => (found = System.Array.Find((FrenzyPickup[])Object.FindObjectsOfType(typeof(FrenzyPickup)), p => p.pickupType == type)) != null, 20f), "no pickup came");
		PlayerLoop.Frame();
		return found;
	}

	[Fact]
	public void ARoundBagsGroceriesPaysItsPickupsAndEndsOnItsTimeLimitWithTheSceneryAtTheResults()
	{
		BootToMainMenu();
		OpenFrenzyIntro();
		FrenzyEnvironment scenery = (FrenzyEnvironment)Object.FindObjectOfType(typeof(FrenzyEnvironment));
		// Before the round the sand floor sits at x 20, and starting the round must bring it to 0.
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
		// The coins must rise by exactly the amount CurrencyManager lists for the small coin
		// pickup.
		Assert.Equal(coins + CurrencyManager.GetAmount("Pickup_SmallCoin_Collect"), Coins());
		BAG_GoalTimeLimit clock = (BAG_GoalTimeLimit)Object.FindObjectOfType(typeof(BAG_GoalTimeLimit));
		FrenzyPickup time = NextPickup(FrenzyPickup.FrenzyPickupType.TIME);
		float left = clock.GetTime();
		Tap(time.GetComponent<UIButton3D>());
		// Compared to one decimal place, so a little time passing between the two reads of the
		// clock does not fail the check.
		Assert.Equal(left + CurrencyManager.GetAmount("Pickup_Time_Collect"), clock.GetTime(), 1);

		// The big coin left alone floats off the top and collects itself for less.
		FrenzyPickup big = NextPickup(FrenzyPickup.FrenzyPickupType.COIN);
		coins = Coins();
		// big == null uses Unity's overloaded equality, which turns true once the pickup object is
		// destroyed.
		Assert.True(PlayerLoop.RunUntil(() => big == null, 20f), "the coin did not float away");
		Assert.Equal(coins + CurrencyManager.GetAmount("Pickup_BigCoin_AutoCollect"), Coins());

		WaitForResults();
		Assert.True(clock.GetTime() <= 0f);
		Assert.False(Shift.IsShiftFailed());
		// The expected y is -9.5 - 8 = -17.5, checked to two decimals.
		Assert.Equal(-9.5f - 8f, scenery.floorSand.transform.localPosition.y, 2);
		Assert.True(scenery.goldRain.isPlaying);
		Assert.Empty(PlayerLoop.Errors);
	}

	private static FrenzyLeaderboardEntry[] Rows()
	{
		// Includes inactive children (true) and keeps only the rows that have a friend assigned.
		return System.Array.FindAll(FrenzyMode.inst.leaderboard.leaderboardScrollList.GetComponentsInChildren<FrenzyLeaderboardEntry>(true), e => e.GetFriend() != null);
	}

	private static string[] Names()
	{
		return System.Array.ConvertAll(Rows(), e => e.GetFriend().name);
	}

	[Fact]
	public void TheLeaderboardListsFacebookFriendsByScoreResortsOnANewScoreAndPaysTheResetRewardByRank()
	{
		// Ann and Bob are marked installed and Cy is not, so Cy is expected last, as the one with
		// an invite button.
		Prime31.Facebook.friends.Add(new Dictionary<string, object> { { "id", "101" }, { "name", "Ann" }, { "installed", true } });
		Prime31.Facebook.friends.Add(new Dictionary<string, object> { { "id", "102" }, { "name", "Bob" }, { "installed", true } });
		Prime31.Facebook.friends.Add(new Dictionary<string, object> { { "id", "103" }, { "name", "Cy" }, { "installed", false } });
		// Their scores in this game.
		Prime31.Facebook.appId = FacebookControl.FACEBOOK_APP_ID;
		// Ann's 1000000 stays above anything one round scores. Bob's 2 is low enough for a single
		// bagged grocery to beat it.
		Prime31.Facebook.scores["101"] = 1000000;
		Prime31.Facebook.scores["102"] = 2;
		BootToMainMenu();
		OpenFrenzyIntro();

		// Logged out: the login panel over the made-up players.
		UIButton3D login = System.Array.Find(FrenzyMode.inst.leaderboard.GetComponentsInChildren<UIButton3D>(true), b => b.name == "FBLoginButton");
		// While logged out, the FBLoginButton shows and every row holds a fake player.
		Assert.True(login.gameObject.activeInHierarchy);
		Assert.All(Rows(), e => Assert.True(e.GetFriend().isFake));

		// Logged in: the player among the friends by score (a first login posts 1), then those to invite.
		Tap(login);
		Settle(1f);
		Assert.False(login.gameObject.activeInHierarchy);
		// Ann (1000000) and Bob (2) rank above the player's 1, and Cy comes after them.
		Assert.Equal(new[] { "Ann", "Bob", Prime31.Facebook.userName, "Cy" }, Names());
		Tap(Rows()[3].inviteButton);
		// Cy's invite opens a dialog addressed to id 103.
		Assert.Equal("103", Prime31.FacebookAndroid.dialogs[0].parameters["to"]);

		// A round's score passes Bob's.
		Tap(Intro.nextButton);
		Assert.True(PlayerLoop.RunUntil(() => Shift.gameplayState == GameplayState.PLACEMENT, 10f), "the round did not start");
		Bag(NextOnBelt(), 0, 0);
		BAG_Results results = WaitForResults();
		// The round's score must exceed Bob's 2, which moves the player above him.
		Assert.True(Shift.starGoal.goalValue > 2);
		Assert.Equal(new[] { "Ann", Prime31.Facebook.userName, "Bob", "Cy" }, Names());

		// Facebook resets its scores; the next intro, with Facebook still the chosen board, pays the rank's reward for each active player.
		Prime31.Facebook.scores.Clear();
		int coins = Coins();
		Tap(results.replayButton);
		WaitForFrenzyIntro();
		Settle(1f);
		Assert.Equal(1, Managers.Profile.ActiveLeaderboardType_Get());
		// The player ranked second behind Ann, so the payout is the #2 amount. It is taken three
		// times, once for each installed player: Ann, Bob and the player.
		Assert.Equal(coins + CurrencyManager.GetAmount("Facebook_Leaderboard_#2") * 3, Coins());
		Assert.Equal(1, PopupManager.GetPopupQueueLength());
		Assert.Empty(PlayerLoop.Errors);
	}
}
