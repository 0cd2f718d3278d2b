/*
 * Text helpers for language files: Format_Output turns a text as written in the file into the text
 * shown on screen.
 */
public class LanguageUtils
{
	/// <summary>
	/// A file keeps each text on one line and writes a line break as \n.
	/// </summary>
	public static string Format_Output(string pText)
	{
		return pText.Replace("\\n", "\n");
	}
}
