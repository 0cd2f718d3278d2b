/*
 * An entry of a language file's packedSprites list, read by XmlSerializer with the rest of the
 * language.
 */
public class LanguagePackedSprite
{
}
