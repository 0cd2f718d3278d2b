using System.Collections.Generic;
using PlaynomicsPlugin;
using UnityEngine;
using Xunit;

public class AnalyticsTests : Shifts
{
	public AnalyticsTests()
	{
		FlurryAndroid.events.Clear();
		GA.API.Design.events.Clear();
	}

	/// <summary>The parameters Flurry was given with the event of that name.</summary>
	private static Dictionary<string, string> Logged(string eventName)
	{
		foreach (var e in FlurryAndroid.events) {
			if (e.eventName == eventName) return e.parameters;
		}
		Assert.Fail("Flurry was not told " + eventName);
		return null;
	}

	/// <summary>Suspends the game and lets the queue of events run out.</summary>
	private static void Suspend()
	{
		PlayerLoop.Pause(true);
		PlayerLoop.RunFrames(30);
	}

	[Fact]
	public void StateButtonAndSessionEventsReachTheServicesEachWithItsOwnParameters()
	{
		BootToMainMenu();
		Press(Menu.optionsButton);
		Settle(2f);

		// The two state events are queued in one frame from one dictionary.
		Dictionary<string, string> exit = Logged("State : Exit : Start");
		Assert.False(exit.ContainsKey("From"));
		Assert.True(double.Parse(exit["Time"]) < 60, "seconds in the start state: " + exit["Time"]);
		Assert.Equal("Start", Logged("State : Enter : Main Menu")["From"]);
		Assert.True(Logged("Button : Options").ContainsKey("Time"));
		Assert.Contains(("Session:Start", (float?)null), GA.API.Design.events);
		Assert.Contains(("Sku:Full", (float?)null), GA.API.Design.events);
		Playnomics playnomics = (Playnomics)Object.FindObjectOfType(typeof(Playnomics));
		Assert.Equal(Managers.Profile.Analytics_InstallTime_Get(), playnomics.info["installTime"]);

		Suspend();
		Assert.False(FlurryAndroid.sessionOpen);
		Assert.Equal("Suspend", Logged("Session : End")["ExitType"]);
		Assert.Equal("Google", Logged("Meta")["DistributionChannel"]);
		Assert.Contains(GA.API.Design.events, e => e.eventName == "Session:End");
	}

	[Fact]
	public void LevelEventsTellEachShiftItsOutcomeAndEveryLevelTypeIsCounted()
	{
		// Fails on its ten-second time limit.
		StartShift(1, 3);
		WaitForResults();
		// Then a shift of the last level type.
		Managers.Game.currentShiftPack = Managers.Game.GetShiftPackFromID(10);
		Managers.Game.LoadShift(0);
		BAG_Intro intro = null;
		Assert.True(PlayerLoop.RunUntil(() => (intro = (BAG_Intro)Object.FindObjectOfType(typeof(BAG_Intro))) != null && Managers.Game.inputActive, 10f));
		Tap(intro.playButton);
		Assert.True(PlayerLoop.RunUntil(() => Shift.gameplayState == GameplayState.PLACEMENT, 10f), "the food fight did not start");
		Suspend();

		Assert.Equal("0", Logged("Level : Start : 00 STD 003")["HighScore"]);
		Assert.Equal("Time", Logged("Level : Fail : 00 STD 003")["FailedBy"]);
		Assert.Equal("NextLevel", Logged("Level : End : 00 STD 003")["EndWhere"]);
		Assert.Equal("0", Logged("Level : Start : 09 FOF 000")["Stars"]);
		Assert.Equal("1", Logged("Session : Type Play Count : 00 STD")["Count"]);
		Assert.Equal("1", Logged("Session : Type Play Count : 09 FOF")["Count"]);
		Assert.Equal("09 FOF 000", Logged("Session : Last Level : Failure")["ExitLevel"]);
		// Play is logged in the level state. The session's end counts the shifts loaded after its
		// start, which waits a second from boot: the second one.
		Assert.Equal("Main Menu", Logged("State : Enter : Level")["From"]);
		Assert.Contains(("Session:End", (float?)1f), GA.API.Design.events);
	}

	[Fact]
	public void AShiftLeftForTheShiftSelectEndsOnceWhenAnotherStarts()
	{
		StartShift(1, 3);
		Tap(WaitForResults().levelSelectButton);
		WaitForState(GameState.SHIFT_SELECT);
		Tap(ShiftButton(0).GetComponent<UIButton3D>());
		PlayFromTheIntro();
		Suspend();

		Assert.Equal("LevelSelect", Logged("Level : End : 00 STD 003")["EndWhere"]);
		Assert.Single(FlurryAndroid.events, e => e.eventName == "Level : End : 00 STD 003");
	}
}
