/*
 * The main menu's language picker: the language button opens it, the flags choose a language.
 * At Start it builds one flag per language of the config under flagParent, each flag showing its
 * language's name; a tap on a flag makes that language current (saved in the profile, every
 * localised text refreshed) and hides the flags.
 */
using UnityEngine;

public class BAG_LanguageSelect : MonoBehaviour
{
	// The panel holding the language button
	public UIPanel languageButtonPanel;

	// Flags
	public GameObject flagPrefab;
	public Transform flagParent;
	public Vector3 flagOffset = new Vector3(0f, -1f, 0f);

	private bool flagsShown = false;

	void Start()
	{
		LanguageFileData[] files = LanguageManager.Files_Get();
		for(int i = 0; i < files.Length; i++)
		{
			GameObject flag = Instantiate(flagPrefab) as GameObject;
			flag.GetComponentInChildren<SpriteText>().Text = files[i].languageName;

			string languageFile = files[i].name;
			flag.GetComponent<UIButton3D>().SetInputDelegate(delegate(ref POINTER_INFO ptr) {
				if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
				{
					LanguageManager.Language_Set(languageFile);
					HideFlags();
				}
			});

			flag.transform.parent = flagParent;
			flag.transform.localPosition = flagOffset * (i + 1);
		}
		HideFlags();
	}

	public void LanguageSelectButtonDelegate(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(flagsShown)
			{
				HideFlags();
			}
			else
			{
				flagsShown = true;
				flagParent.gameObject.SetActive(true);
			}
		}
	}

	public void BringIn()
	{
		languageButtonPanel.BringIn();
	}

	public void Dismiss()
	{
		languageButtonPanel.Dismiss();
	}

	public void HideFlags()
	{
		flagsShown = false;
		flagParent.gameObject.SetActive(false);
	}
}
