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
	/// The prefix of the shift's profile keys.
	/// </summary>
	public string GetShiftId()
	{
		return string.Empty;
	}

	public bool IsUnlocked()
	{
		return false;
	}

	public void SetUnlocked(bool pUnlocked)
	{
	}

	public int GetMedals()
	{
		return 0;
	}
}
