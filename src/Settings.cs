/*
 * Holds the game's tuning values and the prefabs that the managers, screens and goals instantiate,
 * in four static groups: Gameplay, Gui, Audio and Debug. Managers adds it to its object and calls
 * Setup once, before any group is read.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
	public static class Gameplay
	{
		public static GameObject cameraPrefab;
		public static GameObject ezguiManagerPrefab;
		public static GameObject guiManagerPrefab;
		public static GameObject dragManagerPrefab;
		public static GameObject groupingManagerPrefab;
		public static GameObject achievementManager;
		/// <summary>
		/// A bag check cuts every running fragility timer down to this many seconds.
		/// </summary>
		public static float stressTimerValueBagging = 1.0f;
	}

	public static class Gui
	{
		public static GameObject loadingPanelPrefab;
		public static GameObject tryFrenzyPrefab;
		public static GameObject coinsIconPrefab;
		public static GameObject leaderboardResetSuccessPrefab;
		public static GameObject leaderboardResetFailurePrefab;
		public static GameObject standardTypePrefab;
		public static GameObject rampageTypePrefab;
		public static GameObject puzzleTypePrefab;
		public static GameObject endlessTypePrefab;
		public static GameObject strikePrefab;
		public static GameObject starBonusPrefab;
		public static GameObject bagButtonPrefab;
		public static GameObject bagButtonParPrefab;
		public static GameObject timerBarPrefab;
		public static GameObject itemsSavedPrefab;
		public static GameObject itemsDestroyedPrefab;
		public static GameObject dontBreakMedalPrefab;
		public static GameObject uprightMedalPrefab;
		public static GameObject notUprightMedalPrefab;
		public static GameObject groupingMedalPrefab;
		public static GameObject bagFullnessMedalPrefab;
		public static GameObject smashStreakMedalPrefab;
		public static GameObject timeLimitMedalPrefab;
	}

	public static class Audio
	{
		public static bool sfxEnabled = true;
		public static bool musicEnabled = true;
		public static float sfxVolume = 1.0f;
	}

	public static class Debug
	{
		public static string versionNumber = "1.0";
		/// <summary>
		/// Prefix of the store product ids that start with a dot.
		/// </summary>
		public static string bundleID = "com.example.game";
	}

	public void Setup()
	{
	}
}
