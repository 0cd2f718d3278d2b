/*
 * The frontend's shared scenery: the panel manager that holds the menu panels, and the doors that
 * close over the menus and open onto pack select.
 */
using UnityEngine;

public class BAG_Frontend : MonoBehaviour
{
	public UIPanelManager panelManager;

	public void CloseDoors(float pDuration = 0f)
	{
	}

	public void OpenDoors()
	{
	}
}
