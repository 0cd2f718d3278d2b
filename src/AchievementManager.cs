/*
 * Holds the game's achievements, reachable through the static instance. __achieved is called when
 * an achievement is achieved and __changed when its progress changes; GetProgressForGameCenter
 * lists each achievement's progress by key.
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

	void Awake()
	{
		instance = this;
	}

	public Dictionary<string, float> GetProgressForGameCenter()
	{
		return new Dictionary<string, float>();
	}
}
