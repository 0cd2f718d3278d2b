/*
 * One pack of shifts (levels): its id and name, its shifts, what unlocks it and its rows of
 * shifts, the art shown for it, and the player's progress through it.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShiftPack
{
	public const int SHIFTS_PER_ROW = 4;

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

	/// <summary>
	/// Unlocked once bought or earned (saved in the profile), or while the player holds the stars
	/// and medals it asks for, unless only a purchase opens it. A Lite build locks the packs that
	/// are not part of it until the game is unlocked.
	/// </summary>
	public bool IsUnlocked()
	{
		if (BuildSettings.BuildVariant == HVBuildVariant.Lite && !lite && !Managers.Profile.IAP_GameUnlock_Unlocked_Get())
		{
			return false;
		}
		return Managers.Profile.IsPackUnlocked(id)
			|| (!iapOnly && Managers.Profile.GetTotalStarsEarned() >= starsToUnlock && Managers.Profile.GetTotalMedalsEarned() >= medalsToUnlock);
	}

	public void SetUnlocked(bool pUnlocked)
	{
		Managers.Profile.UnlockPack(id, pUnlocked);
	}

	public bool IsShiftUnlocked(int pShiftIndex)
	{
		return shifts[pShiftIndex].IsUnlocked();
	}

	public bool IsNextShiftUnlocked()
	{
		return currentShiftIndex + 1 < shifts.Count && IsShiftUnlocked(currentShiftIndex + 1);
	}

	/// <summary>
	/// Loads the shift after the current one; after the last shift the player goes back to pack
	/// select.
	/// </summary>
	public void LoadNextShift()
	{
		if (currentShiftIndex + 1 < shifts.Count)
		{
			Managers.Game.LoadShift(currentShiftIndex + 1);
		}
		else
		{
			Managers.Game.SetState(GameState.PACK_SELECT);
		}
	}

	public int GetStarsEarned()
	{
		int total = 0;
		foreach (ShiftData shift in shifts)
		{
			total += shift.starsEarned;
		}
		return total;
	}

	public int GetMedalsEarned()
	{
		int total = 0;
		foreach (ShiftData shift in shifts)
		{
			total += shift.GetMedals();
		}
		return total;
	}

	/// <summary>
	/// The number of shifts completed at least once.
	/// </summary>
	public int GetComplete()
	{
		int total = 0;
		foreach (ShiftData shift in shifts)
		{
			total += shift.successfulPlaythroughs > 0 ? 1 : 0;
		}
		return total;
	}
}
