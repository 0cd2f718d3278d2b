/*
 * The state a grocery is in. CONVEYOR: riding the belt. DRAGGED: held by the player. FALLING:
 * dropping through the bag's grid onto what is below. BAGGED: at rest in a bag. SLEEP keeps it
 * still: its physics no longer moves it.
 */
public enum GroceryState
{
	NONE,
	CONVEYOR,
	DRAGGED,
	FALLING,
	BAGGED,
	SLEEP
}
