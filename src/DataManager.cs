/*
 * Initializes the language manager, then fills it with the language list read from the
 * Localization/Config text resource. Each non-empty line is split on colons into three fields, and
 * the third counts as true only when it is exactly "true".
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager
{
	public static void Init()
	{
		LanguageManager.Init();
		Load();
	}

	public static void Load()
	{
		List<LanguageFileData> files = new List<LanguageFileData>();

		TextAsset txt = Resources.Load("Localization/Config", typeof(TextAsset)) as TextAsset;
		string[] entries = txt.text.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < entries.Length; ++i)
		{
			// Empty cells are kept, so "a::true" still yields three cells.
			string[] cells = entries[i].Split(new string[] { ":" }, System.StringSplitOptions.None);
			files.Add(new LanguageFileData(cells[0], cells[1], cells[2] == "true"));
		}

		LanguageManager.SetData(files.ToArray());
	}

	public static void Dispose()
	{
	}
}
