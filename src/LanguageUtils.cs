/*
 * Text helpers for language files: Format_Output turns a text as written in the file into the text
 * shown on screen.
 */
public class LanguageUtils
{
	public static string Format_Output(string pText)
	{
		return pText;
	}
}
