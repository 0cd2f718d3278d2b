/*
 * How a build sells its content: a Lite build, ads removed by purchase, the whole game unlocked
 * by purchase, or packs unlocked one by one.
 */
public enum HVBuildVariant
{
	Lite,
	AdUnlock,
	GameUnlock,
	PackUnlock
}
