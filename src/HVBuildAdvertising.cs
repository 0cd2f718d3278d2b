/*
 * The advertising network a build uses.
 */
public enum HVBuildAdvertising
{
	Chartboost,
	MobClix
}
