/*
 * Settings holder that pairs an ignore list of strings with a list of language file entries.
 */
using System.Collections.Generic;

public class ConfigData
{
	public string[] ignore;
	public List<LanguageFileData> languageFiles;
	
	public ConfigData() {}
	
	public ConfigData(string[] aIgnore, List<LanguageFileData> pLanguageFiles)
	{
		ignore = aIgnore;
		languageFiles = pLanguageFiles;
	}
}
