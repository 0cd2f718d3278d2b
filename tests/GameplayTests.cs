/*
 * Plays classic shifts in the running game with inherited helpers. StartShift takes a pack id and
 * a shift index, Bag drops a grocery at a column and a row, and WaitForResults returns the results
 * screen. The tests check scoring, saving, the bag button and how many bags a shift uses.
 */
using UnityEngine;
using Xunit;

public class GameplayTests : Shifts
{
	[Fact]
	public void AStandardShiftPlaysFromTheIntroToTheResultsAndIsSaved()
	{
		StartShift(1, 0);
		int[] columns = { 0, 2, 5, 6 };
		for (int i = 0; i < 4; i++) {
			// Columns 0, 2, 5 and 6 put the two milks side by side at 5 and 6.
			Bag(NextOnBelt(), columns[i], 0);
			Assert.Equal(i + 1, Shift.bag.bagData.groceries.Count);
		}
		BAG_Results results = WaitForResults();

		// Four groceries at 10 points and the milk pair's 50.
		Assert.Equal(90f, Shift.starGoal.goalValue);
		Assert.True(results.nextButton.controlIsEnabled);
		Assert.Empty(PlayerLoop.Errors);

		Restart();
		ShiftData saved = Managers.Game.shiftPacks[0].shifts[0];
		// After a restart the saved data must still show three stars, a high score of 90, both
		// medals and the next shift unlocked.
		Assert.Equal(3, saved.starsEarned);
		Assert.Equal(90, saved.highScore);
		Assert.True(saved.earnedSilverMedal && saved.earnedGoldMedal);
		Assert.True(Managers.Game.shiftPacks[0].IsShiftUnlocked(1));
	}

	[Fact]
	public void TheBagButtonChecksTheBagAndANewOneComes()
	{
		StartShift(1, 1);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 3, 0);
		Bag first = Shift.bag;
		// The button lights up once the bag is full enough.
		Assert.True(PlayerLoop.RunUntil(() => BAG_HUD.instance.bagButton.button.controlIsEnabled, 2f));
		Tap(BAG_HUD.instance.bagButton.button);
		// A different Bag object together with the placement state marks that the new bag has
		// arrived.
		Assert.True(PlayerLoop.RunUntil(() => Shift.bag != first && Shift.gameplayState == GameplayState.PLACEMENT, 10f));
		Assert.Empty(Shift.bag.bagData.groceries);

		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		WaitForResults();
		// Both bags used in the shift belong to the first customer.
		Assert.Equal(2, Shift.customers[0].customerData.bags.Count);
		Assert.Null(Shift.failureCondition);
	}

	[Fact]
	public void APuzzleShiftEndsAfterItsOneBag()
	{
		StartShift(3, 0);
		Bag(NextOnBelt(), 0, 0);
		Bag(NextOnBelt(), 2, 0);
		Bag(NextOnBelt(), 3, 0);
		WaitForResults();

		// The puzzle shift allows one bag, so the customer holds exactly one.
		Assert.Single(Shift.customers[0].customerData.bags);
		Assert.True(Shift.starGoal.GetStarsAchieved() > 0);
	}
}
