using UnityEngine;
using Xunit;

public class TimedModeTests : Shifts
{
	private static BAG_GoalTimeLimit Timer { get { return (BAG_GoalTimeLimit)Object.FindObjectOfType(typeof(BAG_GoalTimeLimit)); } }

	[Fact]
	public void ARampageShiftEndsOnItsTimeLimitWithTheBagChecked()
	{
		StartShift(2, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		Assert.True(Timer.GetTime() > 0f);
		WaitForResults();

		Assert.True(Timer.GetTime() <= 0f);
		Assert.Null(Shift.failureCondition);
		Assert.Equal(2f, Shift.starGoal.goalValue);
		Assert.Equal(1, Shift.starGoal.GetStarsAchieved());
	}

	[Fact]
	public void AGroupingAddsSecondsAndABonusAtTheCheckEarnsAReprieve()
	{
		StartShift(5, 0);
		Bag(NextOnBelt(), 0, 0);
		BAG_Grocery second = NextOnBelt();
		float before = Timer.GetTime();
		Bag(second, 1, 0);
		// The milk pair's two seconds are counted in while the clock holds.
		PlayerLoop.RunFor(1.5f);
		Assert.True(Timer.GetTime() > before);

		// The second soda lands beside the first only once time has run out: the pair is made
		// during the check, its seconds earn a reprieve, and the shift goes on in a new bag.
		Bag(NextOnBelt(), 5, 0);
		BAG_Grocery late = NextOnBelt();
		Assert.True(PlayerLoop.RunUntil(() => Timer.GetTime() < 0.3f, 60f));
		Bag first = Shift.bag;
		Bag(late, 6, 9);
		Assert.True(PlayerLoop.RunUntil(() => Shift.bag != first, 10f), "no reprieve");
		Assert.NotNull(Shift.bag);
		Assert.Equal(GameplayState.PLACEMENT, Shift.gameplayState);
		WaitForResults();
		Assert.Null(Shift.failureCondition);
	}

	[Fact]
	public void APowerSurgeGroupingAddsSecondsAndTheShiftCountsItsGroceriesAgainstItsTimeLimit()
	{
		StartShift(6, 0);
		Bag(NextOnBelt(), 0, 0);
		BAG_Grocery second = NextOnBelt();
		float before = Timer.GetTime();
		Bag(second, 1, 0);
		PlayerLoop.RunFor(1.5f);
		Assert.True(Timer.GetTime() > before);
		WaitForResults();

		Assert.True(Timer.GetTime() <= 0f);
		Assert.Null(Shift.failureCondition);
		Assert.Equal(LevelType.PowerSurge, Shift.levelType);
		Assert.Equal(2f, Shift.starGoal.goalValue);
	}

	[Fact]
	public void AnUltimateBaggerGroupingPaysItsOwnBonus()
	{
		StartShift(4, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 1, 0);
		PlayerLoop.RunFor(1f);
		Assert.Equal(1f, Shift.starGoal.goalValue);
	}
}
