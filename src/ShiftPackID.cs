/*
 * Shift pack ids as the packs' data and the profile keys use them. Frenzy (8) is the challenge
 * pack, reached from the main menu rather than from pack select.
 */
public enum ShiftPackID
{
	Standard = 1,
	Rampage = 2,
	Puzzle = 3,
	BiggestBagger = 4,
	EndlessRampage = 5,
	PowerSurge = 6,
	Frankenfizzy = 7,
	Frenzy = 8,
	BalancedBreakfast = 9,
	FoodFight = 10
}
