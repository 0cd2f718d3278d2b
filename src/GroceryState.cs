/*
 * The state a grocery is in. SLEEP keeps it still: its physics no longer moves it.
 */
public enum GroceryState
{
	NONE,
	SLEEP
}
