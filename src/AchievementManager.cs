/*
 * Holds the game's achievements, reachable through the static instance. __achieved is called when
 * an achievement is achieved and __changed when its progress changes; GetProgressForGameCenter
 * lists each achievement's progress by key. Each achievement's key, count and threshold are set on
 * the prefab; its progress is read from the profile on Awake, and per-level achievements start
 * again on every level load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
	public static AchievementManager instance;

	public Func<Achievement, bool> __achieved;
	public Action<Achievement> __changed;

	public Achievement achGameRateTheGame;
	public Achievement achGameFullBags;
	public Achievement achGameObjectsOneOfEach;
	public Achievement achGameObjectsGrouped;
	public Achievement achGameObjectsGroupedLevel;
	public Achievement achGameLastMinuteSave;
	public Achievement achPowerSurgeNoBreaks;

	Achievement[] achievements;

	void Awake()
	{
		instance = this;
		achievements = new Achievement[] { achGameRateTheGame, achGameFullBags, achGameObjectsOneOfEach, achGameObjectsGrouped,
			achGameObjectsGroupedLevel, achGameLastMinuteSave, achPowerSurgeNoBreaks };
		foreach (Achievement achievement in achievements)
		{
			achievement.Load();
		}
	}

	void OnLevelWasLoaded(int level)
	{
		foreach (Achievement achievement in achievements)
		{
			if (achievement.perLevel)
			{
				achievement.ResetProgress();
			}
		}
	}

	/// <summary>
	/// Called by an achievement whose progress went up: tells __changed, and once it is achieved,
	/// the analytics and __achieved.
	/// </summary>
	public void Achievement_Changed(Achievement pAchievement)
	{
		if (__changed != null)
		{
			__changed(pAchievement);
		}
		if (pAchievement.IsAchieved())
		{
			AnalyticsManager.Achievement_Event(pAchievement.GetFormattedKey());
			if (__achieved != null)
			{
				__achieved(pAchievement);
			}
		}
	}

	public Dictionary<string, float> GetProgressForGameCenter()
	{
		Dictionary<string, float> progress = new Dictionary<string, float>();
		foreach (Achievement achievement in achievements)
		{
			progress.Add(achievement.GetFormattedKey(), achievement.ratio);
		}
		return progress;
	}
}
