/*
 * The top-level states that GameManager moves between. NONE is the state before the first screen.
 */
public enum GameState
{
	NONE,
	GAME_INIT,
	MAIN_MENU,
	PACK_SELECT,
	SHIFT_SELECT,
	GAMEPLAY,
	CREDITS,
	ACHIEVEMENTS
}
