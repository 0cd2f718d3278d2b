/*
 * Every in-app product the stores sell. None stands for an unknown store id.
 */
public enum IAPProduct
{
	None,
	GameUnlock,
	AdFree,
	Rampage,
	Puzzle,
	Frankenfizzy,
	BalancedBreakfast,
	FoodFight,
	UltimateBagger,
	EndlessRampage,
	PowerSurge,
	CurrencyDoubler,
	CurrencyTier1,
	CurrencyTier2,
	CurrencyTier3,
	CurrencyTier4
}
