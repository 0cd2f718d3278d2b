/*
 * The frenzy level's coin upsell screen, shown with the text key of its message; its close button
 * hides it.
 */
using UnityEngine;

public class FrenzyUpsell : MonoBehaviour
{
	public SpriteText messageLabel;
	public UIButton closeButton;
	
	void Awake()
	{
		closeButton.SetInputDelegate(CloseButtonDelegate);
		gameObject.SetActive(false);
	}
	
	public void Show(string messageKey)
	{
		messageLabel.Text = LanguageManager.String_TryGetValue(messageKey);
		gameObject.SetActive(true);
	}
	
	void CloseButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			Managers.Gui.PlayBackwardButtonPress();
			gameObject.SetActive(false);
		}
	}
}
