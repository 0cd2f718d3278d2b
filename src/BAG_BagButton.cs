/*
 * The HUD button that sends the current bag off to be checked. The par variant also shows how many
 * bags the shift allows. Press may come again while a check runs (the grid presses it for a full
 * bag every half second).
 */
using UnityEngine;

public class BAG_BagButton : MonoBehaviour
{
	public void SetPar(int par)
	{
	}
	
	public void DisableButton()
	{
	}
	
	public void Press()
	{
	}
}
