/*
 * Why a shift failed: None when it did not fail on an end condition, Time when the time ran out,
 * Strikes when too many groceries broke.
 */
public enum LevelFailType
{
	None,
	Time,
	Strikes
}
