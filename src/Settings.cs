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

	/// <summary>
	/// Loads the prefabs from Resources; a prefab that is not there stays null.
	/// </summary>
	public void Setup()
	{
		Gameplay.cameraPrefab = Load("Common/Prefabs/cameras");
		Gameplay.ezguiManagerPrefab = Load("Common/Prefabs/mgr_ezgui");
		Gameplay.guiManagerPrefab = Load("Common/Prefabs/mgr_gui");
		Gameplay.dragManagerPrefab = Load("Gameplay/Prefabs/mgr_drag");
		Gameplay.groupingManagerPrefab = Load("Gameplay/Prefabs/mgr_grouping");
		Gameplay.achievementManager = Load("Common/Prefabs/mgr_achievements");

		Gui.loadingPanelPrefab = Load("Common/Prefabs/ui_loading");
		Gui.tryFrenzyPrefab = Load("Common/Prefabs/ui_try_frenzy");
		Gui.coinsIconPrefab = Load("Common/Icons/ui_coins");
		Gui.leaderboardResetSuccessPrefab = Load("Common/Icons/ui_leaderboard_reset_success");
		Gui.leaderboardResetFailurePrefab = Load("Common/Icons/ui_leaderboard_reset_failure");
		Gui.standardTypePrefab = Load("Common/Icons/ui_type_standard");
		Gui.rampageTypePrefab = Load("Common/Icons/ui_type_rampage");
		Gui.puzzleTypePrefab = Load("Common/Icons/ui_type_puzzle");
		Gui.endlessTypePrefab = Load("Common/Icons/ui_type_endless");
		Gui.strikePrefab = Load("Gameplay/Prefabs/ui_strike");
		Gui.starBonusPrefab = Load("Gameplay/Prefabs/ui_star_bonus");
		Gui.bagButtonPrefab = Load("Gameplay/Prefabs/ui_bag_button");
		Gui.bagButtonParPrefab = Load("Gameplay/Prefabs/ui_bag_button_par");
		Gui.timerBarPrefab = Load("Gameplay/Prefabs/ui_timer_bar");
		Gui.itemsSavedPrefab = Load("Gameplay/Prefabs/ui_items_saved");
		Gui.itemsDestroyedPrefab = Load("Gameplay/Prefabs/ui_items_destroyed");
		Gui.dontBreakMedalPrefab = Load("Common/Icons/ui_medal_dont_break");
		Gui.uprightMedalPrefab = Load("Common/Icons/ui_medal_upright");
		Gui.notUprightMedalPrefab = Load("Common/Icons/ui_medal_not_upright");
		Gui.groupingMedalPrefab = Load("Common/Icons/ui_medal_grouping");
		Gui.bagFullnessMedalPrefab = Load("Common/Icons/ui_medal_bag_fullness");
		Gui.smashStreakMedalPrefab = Load("Common/Icons/ui_medal_smash_streak");
		Gui.timeLimitMedalPrefab = Load("Common/Icons/ui_medal_time_limit");
	}

	static GameObject Load(string pPath)
	{
		return Resources.Load(pPath) as GameObject;
	}
}
