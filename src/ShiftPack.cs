/*
 * One pack of shifts (levels): its id and name, its shifts, what unlocks it and its rows of
 * shifts, the art shown for it, and the player's progress through it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShiftPack
{
	public int id;
	public string packName;
	public List<ShiftData> shifts;
	public int currentShiftIndex;

	// Unlock requirements
	public int starsToUnlock;
	public int medalsToUnlock;
	public bool iapOnly;
	public bool lite;
	/// <summary>
	/// Language key of the message shown when the pack unlocks.
	/// </summary>
	public string unlockMessage;
	public GameObject[] rowUnlockIconPrefabs;
	/// <summary>
	/// Language keys, one a row of four shifts.
	/// </summary>
	public string[] rowUnlockMessages;
	public int[] rowLockedStars;
	public int[] rowLockedMedals;

	// Prefabs
	public GameObject packArtPrefab;
	public GameObject packIconPrefab;
	public GameObject packTypePrefab;

	public bool IsUnlocked()
	{
		return false;
	}

	public void SetUnlocked(bool pUnlocked)
	{
	}

	public bool IsShiftUnlocked(int pShiftIndex)
	{
		return false;
	}

	public bool IsNextShiftUnlocked()
	{
		return false;
	}

	public void LoadNextShift()
	{
	}

	public int GetStarsEarned()
	{
		return 0;
	}

	public int GetMedalsEarned()
	{
		return 0;
	}

	public int GetComplete()
	{
		return 0;
	}
}
