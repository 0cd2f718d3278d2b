// Stand-in for EZ GUI's UIPanelManager (the UI plug-in is not available here): shows one of its panels, by index in `panels`, and hides the others.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE
	{
		BringInForward,
		DismissForward
	}

	public UIPanel[] panels;

	public void BringInImmediate(int panelIndex)
	{
		for (int i = 0; i < panels.Length; i++)
		{
			if (i != panelIndex)
			{
				panels[i].DismissImmediate();
			}
		}
		panels[panelIndex].BringInImmediate();
	}

	public void DismissImmediate()
	{
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i].DismissImmediate();
		}
	}
}
