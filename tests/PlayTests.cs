/*
 * Plays classic shifts in the running game to check what happens around bagging. The tests cover
 * lost groceries, grouping points, nemesis groups, HUD stars, pause and restart, and where the
 * results screen's buttons and rewards lead. BagFirstShift uses columns 0, 2, 5 and 6 and is
 * reused both after StartShift and after a replay.
 */
using UnityEngine;
using Xunit;

public class PlayTests : Shifts
{
	/// <summary>Plays standard shift 1 (can, eggs, milk, milk) to its results; the milks side by side.</summary>
	private static BAG_Results PlayFirstShift()
	{
		StartShift(1, 0);
		return BagFirstShift();
	}

	/// <summary>Bags the first shift's groceries for three stars and both medals.</summary>
	private static BAG_Results BagFirstShift()
	{
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		Bag(NextOnBelt(), 5, 0);
		Bag(NextOnBelt(), 6, 0);
		return WaitForResults();
	}

	[Fact]
	public void AGroceryLeftOnTheBeltFallsOffAndCountsAsLost()
	{
		StartShift(1, 0);
		BAG_Grocery left = NextOnBelt();
		bool fell = false;
		// Matches by groceryData, so only the grocery left on the belt counts.
		EventManager.OnEventDelegate listener = e => fell |= ((EventGroceryFellOffConveyor)e).groceryData == left.groceryData;
		EventManager.AddListener(listener, EventKind.EventGroceryFellOffConveyor);
		// left is passed each time so that the other three groceries are bagged while it stays on
		// the belt.
		Bag(NextOnBelt(left), 2, 0);
		Bag(NextOnBelt(left), 5, 0);
		Bag(NextOnBelt(left), 6, 0);
		WaitForResults();
		EventManager.RemoveListener(listener, EventKind.EventGroceryFellOffConveyor);

		Assert.True(fell);
		// left == null uses Unity's equality, which turns true once the grocery is destroyed.
		Assert.True(left == null);
		// Three bagged, one lost: two short of the three the silver medal asks for.
		Assert.False(Managers.Game.currentShiftPack.shifts[0].earnedSilverMedal);
	}

	[Fact]
	public void GroceriesApartMakeNoGroupingAndScoreOnlyTheirPoints()
	{
		StartShift(1, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		Bag(NextOnBelt(), 4, 0);
		Bag(NextOnBelt(), 7, 0);
		WaitForResults();

		// Four groceries at 10 points with no grouping give 40, and the group never triggered.
		Assert.Equal(40f, Shift.starGoal.goalValue);
		Assert.Equal(0, Managers.Grouping.groups[0].levelTriggerCount);
	}

	[Fact]
	public void ANemesisGroupingFailsItsShift()
	{
		StartShift(7, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 3, 0);
		// The second can beside the first.
		Bag(NextOnBelt(), 1, 0);
		BAG_Results results = WaitForResults();

		Assert.IsType<BAG_GoalGroupGroceries>(Shift.failureCondition);
		Assert.Equal("The nemesis groceries met!", results.failureLabel.Text);
	}

	[Fact]
	public void TheHudStarsFollowTheStarGoal()
	{
		StartShift(1, 0);
		BAG_HUD hud = BAG_HUD.instance;
		// With no points yet, the first star has zero width.
		Assert.Equal(0f, hud.stars[0].width);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		Bag(NextOnBelt(), 5, 0);
		Bag(NextOnBelt(), 6, 0);
		// The milk pair's 50 points: two of the three stars (20, 40, 80).
		Assert.True(PlayerLoop.RunUntil(() => Shift.starGoal.goalValue >= 50f, 5f));
		PlayerLoop.Frame();
		// 50 is past 20 and 40, so stars 0 and 1 are equally full, and star 2 is only partly
		// filled toward 80.
		Assert.True(hud.stars[1].width > 0f && hud.stars[0].width == hud.stars[1].width);
		Assert.True(hud.stars[2].width < hud.stars[1].width);
	}

	[Fact]
	public void PauseStopsPlayAndResumeGoesOn()
	{
		StartShift(1, 0);
		BAG_Grocery g = NextOnBelt();
		Tap(BAG_HUD.instance.pauseButton);
		Vector3 at = g._transform.position;
		PlayerLoop.RunFor(2f);
		Assert.Equal(0f, Time.timeScale);
		// With timeScale at 0, the grocery stays put for the two seconds.
		Assert.Equal(at, g._transform.position);

		Tap(GameObject.Find("ResumeButton").GetComponent<UIButton>());
		PlayerLoop.RunFor(1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(at, g._transform.position);
		Assert.Null(GameObject.Find("ResumeButton"));
	}

	[Theory]
	[InlineData(HVBuildAdvertising.Chartboost)]
	[InlineData(HVBuildAdvertising.MobClix)]
	public void RestartReloadsTheShift(HVBuildAdvertising advertising)
	{
		// Runs once for each advertising setting, so restart is checked under both.
		BuildSettings.BuildAdvertising = advertising;
		StartShift(1, 0);
		BAG_BaseMode first = Shift;
		Bag(NextOnBelt(), 0, 0);
		Tap(BAG_HUD.instance.restartButton);
		Assert.True(PlayerLoop.RunUntil(() => Shift != null && Shift != first && Object.FindObjectOfType(typeof(BAG_Intro)) != null, 10f));
		Assert.Equal(0, Managers.Game.currentShiftPack.currentShiftIndex);
		// The reloaded shift waits at its intro in the Stopped state, with its index still 0.
		Assert.Equal(GameplayState.Stopped, Shift.gameplayState);
	}

	[Fact]
	public void NextLoadsTheFollowingShift()
	{
		BAG_Results results = PlayFirstShift();
		Tap(results.nextButton);
		Assert.True(PlayerLoop.RunUntil(() => Managers.Game.currentShiftPack.currentShiftIndex == 1 && Shift != null && Shift.shiftData.index == 1, 10f));
	}

	/// <summary>Saves three stars for each of the standard pack's shifts at those indexes.</summary>
	private static void SaveThreeStars(params int[] shiftIndexes)
	{
		foreach (int i in shiftIndexes) {
			ShiftData shift = Managers.Game.shiftPacks[0].shifts[i];
			shift.starsEarned = 3;
			Managers.Profile.SaveShiftData(shift);
		}
	}

	[Fact]
	public void AWinThatOpensARowAndAPackAnnouncesEach()
	{
		StartShift(1, 0);
		// Three stars saved for shift 1 plus the three this win earns make the six.
		SaveThreeStars(1);
		BagFirstShift();

		// Six stars open the second row and the rampage pack; two medals the ultimate bagger pack.
		Assert.True(PlayerLoop.RunUntil(() => PopupManager.GetPopupQueueLength() == 3, 5f));
		Settle(1f);
		RewardPopup popup = (RewardPopup)Object.FindObjectOfType(typeof(RewardPopup));
		Assert.Equal("6", popup.bannerLabel.Text);
		// When unlocks are announced, no rating prompt is counted.
		Assert.Equal(0, Managers.Profile.Rating_ShowCount_Get());
	}

	[Fact]
	public void AThreeStarWinThatOpensNothingAsksForARatingOnceItsTimeHasCome()
	{
		StartShift(1, 0);
		// All packs are unlocked and shifts 1 and 2 already have three stars, so this win opens
		// neither a row nor a pack.
		foreach (ShiftPack pack in Managers.Game.shiftPacks) pack.SetUnlocked(true);
		SaveThreeStars(1, 2);
		// Three hours of play recorded makes the rating prompt due.
		Managers.Profile.Analytics_SaveOnQuit(3f * 3600f);
		BagFirstShift();

		Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectOfType(typeof(GenericPopup)) != null, 5f), "no rating prompt");
		// Only the rating prompt is queued, and its show count becomes 1.
		Assert.Equal(1, PopupManager.GetPopupQueueLength());
		Assert.Equal(1, Managers.Profile.Rating_ShowCount_Get());
	}

	[Fact]
	public void AFreeInstallsFourthWinInASessionShowsThePromotion()
	{
		BAG_Results results = PlayFirstShift();
		for (int i = 0; i < 3; i++) {
			// A year of 2000 or earlier means the promotion has not been shown yet. After the
			// fourth win in the session it has been shown.
			Assert.True(Managers.Profile.Iddiction_LastDisplayTime_Get().Year <= 2000);
			Tap(results.replayButton);
			PlayFromTheIntro();
			results = BagFirstShift();
		}
		Assert.True(Managers.Profile.Iddiction_LastDisplayTime_Get().Year > 2000);
	}

	[Fact]
	public void RetryPlaysTheShiftAgain()
	{
		BAG_Results results = PlayFirstShift();
		BAG_BaseMode first = Shift;
		Tap(results.replayButton);
		Assert.True(PlayerLoop.RunUntil(() => Shift != null && Shift != first, 10f));
		// Replay loads the same shift, index 0, as a new mode object.
		Assert.Equal(0, Shift.shiftData.index);
	}

	[Fact]
	public void LevelSelectFromAStandardShiftOpensTheShiftSelect()
	{
		BAG_Results results = PlayFirstShift();
		Tap(results.levelSelectButton);
		WaitForState(GameState.SHIFT_SELECT);
		Assert.Equal(5, ShiftSelect.shiftParent.childCount);
		Assert.False(ShiftButton(1).Find("Lock").gameObject.activeSelf);
	}

	[Fact]
	public void LevelSelectFromAPacksOnlyShiftGoesBackToPackSelect()
	{
		// Pack 4 loads this shift directly, and level select from it must return to pack select.
		StartShift(4, 0);
		Bag(NextOnBelt(), 0, 0);
		BAG_Results results = WaitForResults();
		Tap(results.levelSelectButton);
		WaitForState(GameState.PACK_SELECT);
	}
}
