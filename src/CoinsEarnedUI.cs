/*
 * Fills four labels with star and medal counts and the coins each earned, formatting every number
 * with digit group separators through the N0 format.
 */
using UnityEngine;

public class CoinsEarnedUI : MonoBehaviour 
{ 
	public SpriteText starsLabel;
	public SpriteText medalsLabel;
	public SpriteText starsCoinsLabel;
	public SpriteText medalsCoinsLabel;
	
	public void SetData(int starCount, int medalCount, int coinsFromStars, int coinsFromMedals)
	{
		starsLabel.Text = starCount.ToString("N0");
		medalsLabel.Text = medalCount.ToString("N0");
		starsCoinsLabel.Text = coinsFromStars.ToString("N0");
		medalsCoinsLabel.Text = coinsFromMedals.ToString("N0");
	}
}
