/*
 * Shows the player's coin balance that CurrencyManager keeps, kept current as coins are earned or
 * bought.
 */
using UnityEngine;

public class CurrencyDisplay : MonoBehaviour
{
	public SpriteText coinsLabel;
	
	void Update()
	{
		coinsLabel.Text = CurrencyManager.GetCoins().ToString();
	}
}
