using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AchievementTests : Shifts
{
	private readonly List<string> achieved = new List<string>();
	private readonly List<string> changed = new List<string>();

	/// <summary>Hooks the manager's two delegates as the social gaming service does once signed in.</summary>
	private void Listen()
	{
		AchievementManager.instance.__achieved = a => { achieved.Add(a.GetFormattedKey()); return true; };
		AchievementManager.instance.__changed = a => changed.Add(a.GetFormattedKey() + " " + a.ratio);
	}

	[Fact]
	public void APowerSurgeWithoutBreaksIsAchievedOnceReportedAndKeptWithTheGroupingsCounted()
	{
		FlurryAndroid.events.Clear();
		StartShift(6, 0);
		Listen();
		// Every grocery that comes before the time is up is bagged, none lost; the milk pair is one
		// grouping of the fifty, and of the five in one level.
		for (int column = 0; column < 5; column++) Bag(NextOnBelt(), column, 0);
		WaitForResults();
		PlayerLoop.RunFrames(10);

		Assert.Equal(new[] { "BAGIT_POWERSURGE_NO_BREAKS" }, achieved);
		Assert.Contains("BAGIT_GROUPED 2", changed);
		Assert.Contains("BAGIT_GROUPED_LEVEL 20", changed);
		Assert.Contains(FlurryAndroid.events, e => e.eventName == "Achievement : BAGIT_POWERSURGE_NO_BREAKS");

		Restart();
		Listen();
		Dictionary<string, float> progress = AchievementManager.instance.GetProgressForGameCenter();
		Assert.Equal(100f, progress["BAGIT_POWERSURGE_NO_BREAKS"]);
		Assert.Equal(2f, progress["BAGIT_GROUPED"]);
		// The per-level count starts again with the level the game loads.
		Assert.Equal(0f, progress["BAGIT_GROUPED_LEVEL"]);
		Assert.True(AchievementManager.instance.achPowerSurgeNoBreaks.IsAchieved());
		AchievementManager.instance.achPowerSurgeNoBreaks.Increment();
		Assert.Single(achieved);
	}

	[Fact]
	public void ABreakSpoilsTheRecordingAndOnlyALastMomentSaveCounts()
	{
		BootToMainMenu();
		Listen();
		Achievement noBreaks = AchievementManager.instance.achPowerSurgeNoBreaks;
		noBreaks.StartRecording();
		noBreaks.ResetRecording();
		noBreaks.StopRecording();
		Assert.False(noBreaks.IsAchieved());

		Achievement lastMinute = AchievementManager.instance.achGameLastMinuteSave;
		lastMinute.Validate(2.5f);
		Assert.False(lastMinute.IsAchieved());
		lastMinute.Validate(0.4f);
		Assert.True(lastMinute.IsAchieved());
		Assert.Equal(new[] { "BAGIT_LAST_MINUTE_SAVE" }, achieved);
	}
}
