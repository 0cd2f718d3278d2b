/*
 * Keeps the asset bundles the game retrieves its sounds from: common (popups, lists), frontend,
 * gameplay, and one per shift mode's music (standard, puzzle, rampage). Init creates them.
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
		commonBundle = new ResourceBundle();
		frontendBundle = new ResourceBundle();
		gameplayBundle = new ResourceBundle();
		standardBundle = new ResourceBundle();
		puzzleBundle = new ResourceBundle();
		rampageBundle = new ResourceBundle();
	}
}
