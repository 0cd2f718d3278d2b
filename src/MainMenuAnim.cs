/*
 * The main menu's idle animation, played while the menu is shown.
 */
using UnityEngine;

public class MainMenuAnim : MonoBehaviour
{
	public void PlayAnim()
	{
	}

	public void StopAnim()
	{
	}
}
