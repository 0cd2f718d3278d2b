/*
 * The main menu's language picker: the language button opens it, the flags choose a language.
 */
using UnityEngine;

public class BAG_LanguageSelect : MonoBehaviour
{
	public void LanguageSelectButtonDelegate(ref POINTER_INFO ptr)
	{
	}

	public void BringIn()
	{
	}

	public void Dismiss()
	{
	}

	public void HideFlags()
	{
	}
}
