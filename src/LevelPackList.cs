/*
 * Shift pack ids by their pack names, used to find the pack that a purchase unlocks. The values
 * are the same ids as ShiftPackID.
 */
public enum LevelPackList
{
	ICEBREAKER = 2,
	BAG_SMARTER = 3,
	ADVANCED_DEGREES = 4,
	RAMPAGE_REVENGE = 5,
	BAG_OF_HOLDING = 6,
	MILLENNIUM_MARKET = 7,
	BREAKFAST_OF_CHAMPIONS = 9,
	ARMAGEDDON = 10
}
