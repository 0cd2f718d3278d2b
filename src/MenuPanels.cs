/*
 * Panel numbers of the frontend's panel manager.
 */
public class MenuPanels
{
	public const int MainPanel = 0;
}
