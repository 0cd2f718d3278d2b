/*
 * Holds the languages listed in Localization/Config and the current language, and looks up its
 * texts, sprites and font templates by key. Objects showing localised content register as runtime
 * assets so that they can be refreshed when the language changes.
 */
using UnityEngine;

public class LanguageManager
{
	public static Language language;

	public static void Init()
	{
	}

	public static void SetData(LanguageFileData[] pFiles)
	{
	}

	public static void SetInitialLanguage()
	{
	}

	public static void Update()
	{
	}

	/// <summary>
	/// Never null.
	/// </summary>
	public static string String_TryGetValue(string pKey)
	{
		return string.Empty;
	}

	public static string String_GetValue(string pKey)
	{
		return string.Empty;
	}

	public static string String_GetValue(string pKey, string pLanguageCode)
	{
		return string.Empty;
	}

	public static void String_SetSpriteText(string pKey, ref SpriteText pSpriteText, Vector3 pOrigLocalPosition)
	{
	}

	public static void FontTemplate_Set(string pKey, ref SpriteText pSpriteText, Vector3 pOrigLocalPosition)
	{
	}

	public static void PackedSprite_Set(string pKey, ref SpriteRoot pSprite)
	{
	}

	public static void Sprite_Set(string pKey, ref Sprite pSprite)
	{
	}

	public static void Assets_Runtime_Add(ILanguageRuntimeAsset pAsset)
	{
	}

	public static void Assets_Runtime_Remove(ILanguageRuntimeAsset pAsset)
	{
	}
}
