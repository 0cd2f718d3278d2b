/*
 * An entry of a language file's sprites list, read by XmlSerializer with the rest of the language:
 * the size a localised sprite takes in that language.
 */
public class LanguageSprite
{
	/// <summary>
	/// variables
	/// </summary>
	public string name;
	public float width;
	public float height;
}
