/*
 * One localised text of a language file: its key and its text.
 */
public class LanguageString
{
	/// <summary>
	/// variables
	/// </summary>
	public string name;
	public string valueText;
}
