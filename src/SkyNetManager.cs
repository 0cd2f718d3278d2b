/*
 * Starts and stops the SkyNet services used by SkyNet and China Mobile builds.
 */
public class SkyNetManager
{
	public static void Init()
	{
	}

	public static void Dispose()
	{
	}
}
