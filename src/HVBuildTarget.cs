/*
 * The store or device family a build is made for.
 */
public enum HVBuildTarget
{
	iPhone,
	iOSUniversal,
	iOSPhone,
	iOSiPhone,
	Android,
	SamsungAndroid,
	Amazon,
	SkyNet,
	ChinaMobile,
	Nook,
	Mobiroo,
	Fuhu,
	Incross,
	TMobile,
	HumbleBundle,
	ToysRUs,
	StandAloneMac,
	Calmevan
}
