/*
 * An entry of a language file's sprites list, read by XmlSerializer with the rest of the language.
 */
public class LanguageSprite
{
}
