/*
 * Whether a build uses the platform's social gaming service (leaderboards, achievements).
 */
public enum HVBuildSocialGaming
{
	PlatformSpecific,
	Disabled
}
