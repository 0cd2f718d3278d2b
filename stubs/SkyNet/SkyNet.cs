// Stand-in for the SkyNet store and social SDK (not available here): disabled unless a test enables it; keeps reported scores and the last view shown; refuses every purchase.
using System.Collections.Generic;
using UnityEngine;

public static class SkyNet
{
	// Set by tests; when enabled the local player counts as signed in.
	public static bool enabled;
	public static List<(string leaderboardId, int score)> reportedScores = new List<(string, int)>();
	// "Dashboard", "Leaderboards" or the id of the leaderboard shown last.
	public static string lastShown;

	public static void Init()
	{
	}

	public static bool IsEnabled()
	{
		return enabled;
	}

	public static bool IsPlayerAuthenticated()
	{
		return enabled;
	}

	// Answers as the SDK does, through the game's SkyNetSDKController: "<ERROR>", the purchase is refused.
	public static void PurchaseProduct(string sku)
	{
		foreach (MonoBehaviour behaviour in Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			if (behaviour.GetType().Name == "SkyNetSDKController")
			{
				behaviour.SendMessage("Event_ProductPurchased", "<ERROR>");
			}
		}
	}

	public static void ReportScore(int score, string leaderboardId)
	{
		reportedScores.Add((leaderboardId, score));
	}

	public static void ShowDashboard()
	{
		lastShown = "Dashboard";
	}

	public static void ShowLeaderboards()
	{
		lastShown = "Leaderboards";
	}

	public static void ShowLeaderboard(string leaderboardId)
	{
		lastShown = leaderboardId;
	}

	public static void SkyNetLog(string message)
	{
		Debug.Log(message);
	}
}
