/*
 * On Start, picks the short button string and the pack message for the Lite or AdUnlock build
 * variant and writes them to the SpriteTexts under buttonText and messageText; other variants
 * leave both unchanged.
 */
using UnityEngine;

public class UpsellPackIcon : MonoBehaviour
{
	[SerializeField]
	private SpriteText buttonText;
	[SerializeField]
	private SpriteText messageText;

	// Use this for initialization
	void Start ()
	{
		if(BuildSettings.BuildVariant == HVBuildVariant.Lite)
		{
			SetButtonText(LanguageManager.String_TryGetValue("LiteGameUnlock.Messaging.ButtonBannerShort"));
			SetMessageText(LanguageManager.String_TryGetValue("LiteGameUnlock.Messaging.Pack"));
		}
		else if(BuildSettings.BuildVariant == HVBuildVariant.AdUnlock)
		{
			SetButtonText(LanguageManager.String_TryGetValue("AdFree.Messaging.ButtonBannerShort"));
			SetMessageText(LanguageManager.String_TryGetValue("AdFree.Messaging.Pack"));
		}
	}

	private void SetButtonText(string text)
	{
		// Either reference may be left unset, and the matching text is then skipped without error.
		if(buttonText == null)
			return;

		SpriteText[] texts = buttonText.GetComponentsInChildren<SpriteText>();
		for(int i = 0; i < texts.Length; i++)
		{
			texts[i].Text = text;
		}
	}

	private void SetMessageText(string text)
	{
		if(messageText == null)
			return;

		SpriteText[] texts = messageText.GetComponentsInChildren<SpriteText>();
		for(int i = 0; i < texts.Length; i++)
		{
			texts[i].Text = text;
		}
	}
}
