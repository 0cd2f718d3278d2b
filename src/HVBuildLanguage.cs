/*
 * The language edition of a build.
 */
public enum HVBuildLanguage
{
	Default,
	Chinese
}
