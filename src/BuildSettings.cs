/*
 * The settings that choose which build this is: target store, sales variant, advertising, social
 * gaming, language, build type, frenzy (blitz) mode and theme. The defaults are one build (an
 * Android pack-unlock build with Chartboost ads and the frenzy mode); tests set other values.
 */
public static class BuildSettings
{
	public static HVBuildTarget BuildTarget = HVBuildTarget.Android;
	public static HVBuildVariant BuildVariant = HVBuildVariant.PackUnlock;
	public static HVBuildAdvertising BuildAdvertising = HVBuildAdvertising.Chartboost;
	public static HVBuildSocialGaming BuildSocialGaming = HVBuildSocialGaming.PlatformSpecific;
	public static HVBuildLanguage BuildLanguage = HVBuildLanguage.Default;
	public static HVBuildType BuildType = HVBuildType.Default;
	public static HVBuildBlitz BuildBlitz = HVBuildBlitz.Include;
	public static HVBuildTheming BuildTheming = HVBuildTheming.Default;
}
