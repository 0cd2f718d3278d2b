/*
 * The credits screen: the credits art over the closed doors and a back button; back, or the
 * Android back key, returns to the main menu.
 */
using System.Collections;
using UnityEngine;

public class BAG_Credits : MonoBehaviour
{
	public UIPanelManager frontendPanelManager;
	public UIButton backButton;
	
	
	void Start()
	{
		backButton.SetInputDelegate(BackButtonDelegate);
	}
	
	
	public IEnumerator Enter(GameState fromState)
	{
		frontendPanelManager.BringInImmediate(MenuPanels.CreditsPanel);
		
		AnalyticsManager.State_Set(AnalyticsManager.AnalyticsState.Credits);
		
		// Android OS button callbacks
		DeviceManager.Android_Buttons_Set(
			delegate()
		{
			GoTo_MainMenu();
		}, null, null);
		
		Managers.Game.inputActive = true;
		
		yield break;
	}
	
	
	public void BackButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if (Managers.Game.inputActive)
			{
				Managers.Game.inputActive = false;
				GoTo_MainMenu();
			}
		}
	}
	
	
	void GoTo_MainMenu()
	{
		Managers.Gui.PlayBackwardButtonPress();
		Managers.Game.SetState(GameState.MAIN_MENU);
	}
}
