/*
 * Where a shift is. Stopped: before play (the intro). INITPLACEMENT and PLACEMENT: the player
 * places groceries. BAGCHECK: a bag is being checked. RESULTS: the shift is over.
 */
public enum GameplayState
{
	Stopped,
	INITPLACEMENT,
	PLACEMENT,
	BAGCHECK,
	RESULTS
}
