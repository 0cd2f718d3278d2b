/*
 * The kind of level a shift is. The order matches AnalyticsManager's level type names and
 * abbreviations, which it indexes by value.
 */
public enum LevelType
{
	Standard,
	Rampage,
	Puzzle,
	EndlessRampage,
	UltimateBagger,
	PowerSurge,
	Frankenfizzy,
	Frenzy,
	BalancedBreakfast,
	FoodFight
}
