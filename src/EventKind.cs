/*
 * The kinds of gameplay event sent through EventManager. EventManager keeps one listener list per
 * value, so values must stay within 0 to 23.
 */
public enum EventKind
{
	EventGroceryAdded,
	EventGroceryBroken,
	EventGroceryFellOffConveyor,
	EventFinalGrocerySettled,
	EventGroceryGrouping,
	EventNemesisGrouping,
	EventBagMinFull,
	EventBagCheckStarted,
	EventBagCheckFinished,
	EventBagFinished,
	EventGamePaused,
	EventGameStateChanged,
	EventGameplayFinished,
	EventLevelRetry
}
