/// <summary>
/// Describes one language file by name and language name, with a flag for the default; ToString
/// shows only the name and the flag.
/// </summary>
public class LanguageFileData
{
	public string name;
	public string languageName;
	public bool isDefault;
	
	public LanguageFileData() {}
	
	public LanguageFileData(string pName, string pLanguageName, bool pIsDefault)
	{
		name = pName;
		languageName = pLanguageName;
		isDefault = pIsDefault;
	}

	public override string ToString()
	{
		return "Name: " + name + "\nIs Default: " + isDefault;
	}
}
