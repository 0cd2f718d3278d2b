/*
 * One shift (level) of a pack: its name key, its place in the pack, what unlocks it, and the
 * player's results in it (high score, stars, medals, play counts) as the profile saves them.
 */
public class ShiftData
{
	/// <summary>
	/// Language key of the shift's name.
	/// </summary>
	public string name;
	/// <summary>
	/// Position in the pack; index / 4 is the shift's row.
	/// </summary>
	public int index;
	/// <summary>
	/// Resources path of the shift's level prefab.
	/// </summary>
	public string levelPrefab;
	public ShiftPack shiftPack;

	// Unlock requirements
	public int starsToUnlock;
	public int medalsToUnlock;
	public bool iapOnly;
	public bool lite;

	// Results
	/// <summary>
	/// 0 means none yet; seconds in shifts scored by time.
	/// </summary>
	public int highScore;
	public int starsEarned;
	public bool earnedSilverMedal;
	public bool earnedGoldMedal;
	public int successfulPlaythroughs;
	public int failedPlaythroughs;

	/// <summary>
	/// The prefix of the shift's profile keys: the pack id and the shift's index, e.g. "2_0".
	/// </summary>
	public string GetShiftId()
	{
		return shiftPack.id + "_" + index;
	}

	/// <summary>
	/// The first shift of a pack is open; a later one once it is saved as unlocked, or once the
	/// shift before it is completed while the player holds the stars and medals its row asks for.
	/// </summary>
	public bool IsUnlocked()
	{
		if (index == 0 || Managers.Profile.IsShiftUnlocked(GetShiftId()))
		{
			return true;
		}
		int row = index / ShiftPack.SHIFTS_PER_ROW;
		return shiftPack.shifts[index - 1].successfulPlaythroughs > 0
			&& Managers.Profile.GetTotalStarsEarned() >= shiftPack.rowLockedStars[row]
			&& Managers.Profile.GetTotalMedalsEarned() >= shiftPack.rowLockedMedals[row];
	}

	public void SetUnlocked(bool pUnlocked)
	{
		Managers.Profile.UnlockShift(GetShiftId(), pUnlocked);
	}

	/// <summary>
	/// A snapshot of the shift as it is now.
	/// </summary>
	public ShiftData Copy()
	{
		return (ShiftData)MemberwiseClone();
	}

	public int GetMedals()
	{
		return (earnedSilverMedal ? 1 : 0) + (earnedGoldMedal ? 1 : 0);
	}
}
