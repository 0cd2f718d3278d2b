/*
 * Banner adverts: shows and hides the banner, tells whether one is shown, and keeps adHeight, the
 * room in world units that screens leave for it at the bottom.
 */
public class AdvertManager
{
	public enum BannerAdType
	{
		CenterBottom
	}

	public static float adHeight;

	public static void Init()
	{
	}

	public static void Update()
	{
	}

	public static void Dispose()
	{
	}

	public static void Event_App_Suspend()
	{
	}

	public static void Event_App_Resume()
	{
	}

	public static void Event_Orientation_Change()
	{
	}

	public static bool IsDisplayingBanner()
	{
		return false;
	}

	public static void Banner_Show(BannerAdType pType)
	{
	}

	public static void Banner_Hide()
	{
	}
}
