/*
 * An entry of a language file's packedSprites list, read by XmlSerializer with the rest of the
 * language: the state (animation) a localised packed sprite shows in that language.
 */
public class LanguagePackedSprite
{
	/// <summary>
	/// variables
	/// </summary>
	public string name;
	public int state;
}
