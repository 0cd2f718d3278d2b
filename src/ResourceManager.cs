/*
 * Keeps the asset bundles the game retrieves its sounds from: common (popups, lists), frontend,
 * gameplay, and one per shift mode's music (standard, puzzle, rampage). Init creates them, each
 * over its folder of Resources.
 */
public class ResourceManager
{
	public static ResourceBundle commonBundle;
	public static ResourceBundle frontendBundle;
	public static ResourceBundle gameplayBundle;
	public static ResourceBundle standardBundle;
	public static ResourceBundle puzzleBundle;
	public static ResourceBundle rampageBundle;

	public static void Init()
	{
		commonBundle = new ResourceBundle("Common/SFX");
		frontendBundle = new ResourceBundle("Frontend/SFX");
		gameplayBundle = new ResourceBundle("Gameplay/SFX");
		standardBundle = new ResourceBundle("Gameplay/Music/Standard");
		puzzleBundle = new ResourceBundle("Gameplay/Music/Puzzle");
		rampageBundle = new ResourceBundle("Gameplay/Music/Rampage");
	}
}
