/*
 * Whether a build includes the frenzy (blitz) mode with its coins and Facebook leaderboards.
 */
public enum HVBuildBlitz
{
	Include,
	Exclude
}
