/*
 * A seasonal theme applied to a build.
 */
public enum HVBuildTheming
{
	Default,
	Valentines
}
