/*
 * Each test plays a shift built around one goal and checks how it ends. A failing goal must reach
 * the results screen with that goal as failureCondition, show its message and record one failed
 * playthrough. The star goals in save, destroy and time modes must report their counted value and
 * the tally shown.
 */
using UnityEngine;
using Xunit;

public class GoalTests : Shifts
{
	private static void AssertFailedOn<T>(string reason) where T : BAG_Goal
	{
		BAG_Results results = WaitForResults();
		Assert.IsType<T>(Shift.failureCondition);
		Assert.Equal(reason, results.failureLabel.Text);
		// A count of exactly 1 confirms the failure was recorded once for the current shift.
		Assert.Equal(1, Managers.Game.currentShiftPack.shifts[Managers.Game.currentShiftPack.currentShiftIndex].failedPlaythroughs);
	}

	[Fact]
	public void RunningOutOfTimeFailsTheShift()
	{
		StartShift(1, 3);
		// Nothing is bagged; the shift just runs until its time is up.
		AssertFailedOn<BAG_GoalTimeLimit>("Time's up!");
	}

	[Fact]
	public void AFragileGroceryUnderWeightBreaksAndTheStrikeFailsTheShift()
	{
		StartShift(1, 2);
		BAG_Grocery jar = NextOnBelt();
		Bag(jar, 0, 0);
		bool broken = false;
		// The listener only flags that some grocery broke, and it is removed afterwards so it does
		// not outlive the test.
		EventManager.OnEventDelegate listener = e => broken = true;
		EventManager.AddListener(listener, EventKind.EventGroceryBroken);
		// The bread rests on the jar: more weight than the jar takes.
		Bag(NextOnBelt(), 0, 1);
		Assert.True(PlayerLoop.RunUntil(() => broken, 10f), "the jar did not break");
		EventManager.RemoveListener(listener, EventKind.EventGroceryBroken);

		AssertFailedOn<BAG_GoalDontBreakGrocery>("Too many groceries broke!");
	}

	[Fact]
	public void UsingUpTheBagsWithGroceriesLeftFailsTheShift()
	{
		StartShift(1, 1);
		// Two passes of bagging one grocery and checking the bag. The wait also ends when the
		// shift fails, because the second check can end the shift instead of bringing a new bag.
		for (int i = 0; i < 2; i++) {
			Bag(NextOnBelt(), 0, 0);
			Bag first = Shift.bag;
			Assert.True(PlayerLoop.RunUntil(() => BAG_HUD.instance.bagButton.button.controlIsEnabled, 2f));
			Tap(BAG_HUD.instance.bagButton.button);
			Assert.True(PlayerLoop.RunUntil(() => (Shift.bag != first && Shift.gameplayState == GameplayState.PLACEMENT) || Shift.IsShiftFailed(), 10f));
		}
		AssertFailedOn<BAG_GoalBagCount>("You ran out of bags!");
	}

	[Fact]
	public void TheSavedStarGoalCountsTheGroceriesOfCheckedBagsAndTalliesThem()
	{
		StartShift(2, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		Bag(NextOnBelt(), 4, 0);
		BAG_Results results = WaitForResults();

		Assert.Equal(StarMode.SAVE, Shift.scoringRules.starMode);
		// Three groceries bagged and checked give a goalValue of 3, worth one star.
		Assert.Equal(3f, Shift.starGoal.goalValue);
		Assert.Equal(1, Shift.starGoal.GetStarsAchieved());
		Assert.Equal("3", TallyShown(results));
	}

	[Fact]
	public void TheDestroyStarGoalCountsBrokenGroceries()
	{
		StartShift(2, 1);
		// The soda stands on the first jar, which breaks; the second jar carries nothing.
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 3, 0);
		Bag(NextOnBelt(), 6, 0);
		Bag(NextOnBelt(), 0, 1);
		BAG_Results results = WaitForResults();

		Assert.Equal(StarMode.DESTROY, Shift.scoringRules.starMode);
		// Four groceries bagged and one broken give 1.
		Assert.Equal(1f, Shift.starGoal.goalValue);
		Assert.Equal("1", TallyShown(results));
	}

	[Fact]
	public void TheTimeStarGoalTimesThePlayerLowerIsBetter()
	{
		StartShift(3, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		Bag(NextOnBelt(), 3, 0);
		BAG_Results results = WaitForResults();

		Assert.Equal(StarMode.TIME, Shift.scoringRules.starMode);
		int seconds = Mathf.RoundToInt(Shift.starGoal.goalValue);
		// The time is measured in simulated play, so it is bounded by a range rather than matched
		// exactly.
		Assert.InRange(seconds, 4, 30);
		Assert.Equal(3, Shift.starGoal.GetStarsAchieved());
		// In TIME mode the saved high score is the rounded seconds, and the tally shows them as
		// minutes and seconds.
		Assert.Equal(seconds, Managers.Game.currentShiftPack.shifts[0].highScore);
		Assert.Equal(Util.FormatMinSec(seconds), TallyShown(results));
	}

	[Fact]
	public void AMedalIsJudgedOnHowTheGroceriesLieAtTheEnd()
	{
		StartShift(1, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		// The first milk goes in on its side: the upright milk medal is lost.
		Bag(NextOnBelt(), 4, 0, 1);
		Bag(NextOnBelt(), 7, 0);
		WaitForResults();

		ShiftData shift = Managers.Game.currentShiftPack.shifts[0];
		// Only silver is earned.
		Assert.True(shift.earnedSilverMedal);
		Assert.False(shift.earnedGoldMedal);
	}
}
