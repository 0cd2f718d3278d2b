/*
 * Activates the popup, runs the shared show sequence, then writes title and message into every
 * child label and plays the default sound.
 */
using UnityEngine;

public class IAPPopup : Popup
{	
	public SpriteText titleLabel;
	public SpriteText messageLabel;
	
	public override void Show ()
	{
		gameObject.SetActive(true);
		base.Show();
	
		SetText(titleLabel, popupData.title);
		SetText(messageLabel, popupData.message);

		Managers.Audio.PlaySound(   (AudioClip) ResourceManager.commonBundle.RetrieveAsset(DEFAULT_AUDIO)  );
	}
}
