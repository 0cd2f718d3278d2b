/*
 * Panel numbers of the frontend's panel manager.
 */
public class MenuPanels
{
	public const int MainPanel = 0;
	public const int CreditsPanel = 1;
	public const int ShiftSelectPanel = 2;
}
