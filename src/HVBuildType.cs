/*
 * Whether a build is a publishing build.
 */
public enum HVBuildType
{
	Default,
	Publish
}
