// Stand-in for the OpenFeint plug-in's facade (not available here): Init signs in the local player; submitted scores and the last dashboard opened are kept in memory.
using System.Collections.Generic;

public class OpenFeintFacade
{
	public static List<(string leaderboardId, int score)> submittedScores = new List<(string, int)>();
	// "Dashboard" or the id of the leaderboard opened last.
	public static string lastOpened;

	private bool initialized;

	public OpenFeintFacade()
	{
	}

	public void Init(string name, string key, string secret, string appId, int flags)
	{
		initialized = true;
	}

	public bool isUserLoggedIn()
	{
		return initialized;
	}

	public bool isInitialized()
	{
		return initialized;
	}

	public void SubmitScore(string leaderboardId, int score)
	{
		submittedScores.Add((leaderboardId, score));
	}

	public void LaunchDashboardWithLeaderboardID(string leaderboardId)
	{
		lastOpened = leaderboardId;
	}

	public void OpenDashboard()
	{
		lastOpened = "Dashboard";
	}

	public void Dispose()
	{
		initialized = false;
	}
}
