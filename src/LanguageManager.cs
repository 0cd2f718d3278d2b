/*
 * Holds the languages listed in Localization/Config and the current language, and looks up its
 * texts, sprites and font templates by key. Objects showing localised content register as runtime
 * assets so that they can be refreshed when the language changes.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

public class LanguageManager
{
	public static Language language;

	private static LanguageFileData[] files = new LanguageFileData[0];
	private static Dictionary<string, Language> loaded = new Dictionary<string, Language>();
	private static List<ILanguageRuntimeAsset> runtimeAssets = new List<ILanguageRuntimeAsset>();

	public static void Init()
	{
		language = null;
		files = new LanguageFileData[0];
		loaded.Clear();
	}

	public static void SetData(LanguageFileData[] pFiles)
	{
		files = pFiles;
	}

	/// <summary>
	/// The language saved in the profile, else the default one.
	/// </summary>
	public static void SetInitialLanguage()
	{
		LanguageFileData file = File_Get(Managers.Profile.Settings_GetLanguage());
		if(file == null)
		{
			file = files[0];
			for(int i = 0; i < files.Length; i++)
			{
				if(files[i].isDefault)
				{
					file = files[i];
					break;
				}
			}
		}
		Language_Set(file.name);
	}

	public static void Update()
	{
	}

	/// <summary>
	/// The language files listed in the config.
	/// </summary>
	public static LanguageFileData[] Files_Get()
	{
		return files;
	}

	/// <summary>
	/// Makes the language of the named file current, saves the choice in the profile and refreshes
	/// the runtime assets.
	/// </summary>
	public static void Language_Set(string pName)
	{
		language = Language_Load(pName);
		Managers.Profile.Settings_SetLanguage(pName);
		for(int i = 0; i < runtimeAssets.Count; i++)
		{
			runtimeAssets[i].Refresh();
		}
	}

	/// <summary>
	/// Never null: a missing key gives the key itself.
	/// </summary>
	public static string String_TryGetValue(string pKey)
	{
		if(string.IsNullOrEmpty(pKey))
		{
			return string.Empty;
		}
		string value = Value_Get(language, pKey);
		if(value == null)
		{
			Debug.LogWarning("LanguageManager: no text for key " + pKey);
			return pKey;
		}
		return value;
	}

	/// <summary>
	/// Never null: a missing key gives the key itself.
	/// </summary>
	public static string String_GetValue(string pKey)
	{
		string value = Value_Get(language, pKey);
		if(value == null)
		{
			Debug.LogError("LanguageManager: no text for key " + pKey);
			return pKey;
		}
		return value;
	}

	/// <summary>
	/// The text in the language of that code (e.g. "EN"), whatever the current language.
	/// </summary>
	public static string String_GetValue(string pKey, string pLanguageCode)
	{
		for(int i = 0; i < files.Length; i++)
		{
			Language other = Language_Load(files[i].name);
			if(string.Compare(other.code, pLanguageCode, true) == 0)
			{
				string value = Value_Get(other, pKey);
				if(value == null)
				{
					Debug.LogError("LanguageManager: no text for key " + pKey + " in " + pLanguageCode);
					return pKey;
				}
				return value;
			}
		}
		Debug.LogWarning("LanguageManager: no language with code " + pLanguageCode);
		return String_GetValue(pKey);
	}

	/// <summary>
	/// Sets the text of the key, and the font template of the same name if the language has one.
	/// </summary>
	public static void String_SetSpriteText(string pKey, ref SpriteText pSpriteText, Vector3 pOrigLocalPosition)
	{
		pSpriteText.Text = String_TryGetValue(pKey);
		if(language != null && language.fontTemplateDict.ContainsKey(pKey))
		{
			FontTemplate_Set(pKey, ref pSpriteText, pOrigLocalPosition);
		}
	}

	/// <summary>
	/// Applies the template's size and spacing, and places the text at its offset from the original
	/// position. The text itself is left as it is.
	/// </summary>
	public static void FontTemplate_Set(string pKey, ref SpriteText pSpriteText, Vector3 pOrigLocalPosition)
	{
		LanguageFontTemplate template = null;
		if(language == null || !language.fontTemplateDict.TryGetValue(pKey, out template))
		{
			Debug.LogWarning("LanguageManager: no font template " + pKey);
			return;
		}
		pSpriteText.SetCharacterSize(template.fontSize);
		pSpriteText.CharacterSpacing = template.fontSpacing;
		pSpriteText.transform.localPosition = pOrigLocalPosition + new Vector3(template.X, template.Y, 0f);
	}

	/// <summary>
	/// Shows the state the language gives the key; a key the language does not list keeps its art.
	/// </summary>
	public static void PackedSprite_Set(string pKey, ref SpriteRoot pSprite)
	{
		if(language == null)
		{
			return;
		}
		for(int i = 0; i < language.packedSprites.Count; i++)
		{
			if(language.packedSprites[i].name == pKey)
			{
				((PackedSprite)pSprite).SetState(language.packedSprites[i].state);
				return;
			}
		}
	}

	/// <summary>
	/// Gives the sprite the size the language gives the key; a key the language does not list keeps
	/// its art.
	/// </summary>
	public static void Sprite_Set(string pKey, ref Sprite pSprite)
	{
		if(language == null)
		{
			return;
		}
		for(int i = 0; i < language.sprites.Count; i++)
		{
			if(language.sprites[i].name == pKey)
			{
				pSprite.SetSize(language.sprites[i].width, language.sprites[i].height);
				return;
			}
		}
	}

	public static void Assets_Runtime_Add(ILanguageRuntimeAsset pAsset)
	{
		runtimeAssets.Add(pAsset);
	}

	public static void Assets_Runtime_Remove(ILanguageRuntimeAsset pAsset)
	{
		runtimeAssets.Remove(pAsset);
	}

	private static LanguageFileData File_Get(string pName)
	{
		for(int i = 0; i < files.Length; i++)
		{
			if(files[i].name == pName)
			{
				return files[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Reads Localization/<name> into a Language once, then keeps it.
	/// </summary>
	private static Language Language_Load(string pName)
	{
		Language result;
		if(!loaded.TryGetValue(pName, out result))
		{
			TextAsset txt = Resources.Load("Localization/" + pName, typeof(TextAsset)) as TextAsset;
			XmlSerializer serializer = new XmlSerializer(typeof(Language));
			result = serializer.Deserialize(new StringReader(txt.text)) as Language;
			result.Parse();
			loaded[pName] = result;
		}
		return result;
	}

	private static string Value_Get(Language pLanguage, string pKey)
	{
		LanguageString entry;
		if(pLanguage != null && pLanguage.stringDict.TryGetValue(pKey, out entry))
		{
			return entry.valueText;
		}
		return null;
	}
}
