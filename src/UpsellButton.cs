/*
 * Like the banner, but with the ButtonBannerShort strings; the Lite or AdUnlock variant picks the
 * key, and other variants set nothing.
 */
using UnityEngine;

public class UpsellButton : MonoBehaviour
{
	[SerializeField]
	private SpriteText messageText;

	// Use this for initialization
	void Start ()
	{
		if(BuildSettings.BuildVariant == HVBuildVariant.Lite)
		{
			SetMessageText(LanguageManager.String_TryGetValue("LiteGameUnlock.Messaging.ButtonBannerShort"));
		}
		else if(BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
		{
			SetMessageText(LanguageManager.String_TryGetValue("AdFree.Messaging.ButtonBannerShort"));
		}
	}

	private void SetMessageText(string text)
	{
		// Every active SpriteText on messageText's object or below it receives the text.
		SpriteText[] texts = messageText.GetComponentsInChildren<SpriteText>();
		for(int i = 0; i < texts.Length; i++)
		{
			texts[i].Text = text;
		}
	}
}
