/*
 * Tests that a shift's results and unlocks, a pack's unlock, the boot count and a setting outlast
 * a restart or reach the profile file on disk. They also test that a row of shifts opens only once
 * the stars it asks for are earned. Each test boots to the main menu first.
 */
using UnityEngine;
using Xunit;

public class ProfileTests : Screens
{
	[Fact]
	public void ResultsUnlocksAndSettingsSurviveARestart()
	{
		BootToMainMenu();
		ShiftData shift = Managers.Game.shiftPacks[0].shifts[1];
		shift.starsEarned = 2;
		shift.highScore = 120;
		shift.earnedGoldMedal = true;
		shift.successfulPlaythroughs = 1;
		// Only the results go through SaveShiftData; the two unlocks are set without a save call,
		// yet the asserts after Restart expect them to have persisted too.
		Managers.Profile.SaveShiftData(shift);
		shift.SetUnlocked(true);
		Managers.Game.GetShiftPackFromID(3).SetUnlocked(true);

		Restart();
		ShiftData again = Managers.Game.shiftPacks[0].shifts[1];
		Assert.Equal(2, again.starsEarned);
		Assert.Equal(120, again.highScore);
		Assert.True(again.earnedGoldMedal);
		Assert.True(again.IsUnlocked());
		Assert.True(Managers.Game.GetShiftPackFromID(3).IsUnlocked());
		// BootToMainMenu and Restart are the two boots counted here.
		Assert.Equal(2, Managers.Profile.Analytics_BootCount());
	}

	[Fact]
	public void TheProfileIsSavedWhenTheGamePausesAndWhenALevelLoads()
	{
		BootToMainMenu();
		// The file is read straight from disk, so each value appears only if the pause or the
		// level load has written the profile by the time the call returns.
		string file = System.IO.Path.Combine(dataPath, "profile0.txt");
		Managers.Profile.Settings_SetGameCenterAttempts(4);
		PlayerLoop.Pause(true);
		Assert.Contains("settingsGameCenterAttempts=i:4", System.IO.File.ReadAllText(file));

		Managers.Profile.Settings_SetGameCenterAttempts(5);
		Application.LoadLevel(2);
		Assert.Contains("settingsGameCenterAttempts=i:5", System.IO.File.ReadAllText(file));
	}

	[Fact]
	public void ARowOfShiftsOpensWithTheStarsItAsksFor()
	{
		BootToMainMenu();
		ShiftPack standard = Managers.Game.shiftPacks[0];
		Assert.True(standard.IsShiftUnlocked(0));
		Assert.False(standard.IsShiftUnlocked(1));
		for (int i = 0; i < ShiftPack.SHIFTS_PER_ROW; i++) {
			standard.shifts[i].successfulPlaythroughs = 1;
			standard.shifts[i].starsEarned = 1;
		}
		Assert.True(standard.IsShiftUnlocked(3));
		// The second row asks for six stars.
		Assert.False(standard.IsShiftUnlocked(4));
		// This adds two stars to the row's total without adding a playthrough, and that alone is
		// enough to open shift 4.
		standard.shifts[0].starsEarned = 3;
		Assert.True(standard.IsShiftUnlocked(4));
	}
}
