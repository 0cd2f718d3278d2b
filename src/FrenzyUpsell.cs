/*
 * The frenzy level's coin upsell screen, shown with the text key of its message: its buy buttons
 * buy the coin tiers and the doubler, and its close button hides it.
 */
using UnityEngine;

public class FrenzyUpsell : MonoBehaviour
{
	public SpriteText messageLabel;
	public UIButton closeButton;
	// Each buy button buys the product at the same place in products
	public UIButton[] buyButtons;
	public IAPProduct[] products;
	
	void Awake()
	{
		closeButton.SetInputDelegate(CloseButtonDelegate);
		for (int i = 0; i < buyButtons.Length; i++)
		{
			IAPProduct product = products[i];
			buyButtons[i].SetInputDelegate(delegate(ref POINTER_INFO ptr)
			{
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
				{
					Managers.Gui.PlayForwardButtonPress();
					MoneyManager.Purchase(product, null);
				}
			});
		}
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
