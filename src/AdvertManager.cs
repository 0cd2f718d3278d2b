/*
 * Banner adverts: shows and hides the banner, tells whether one is shown, and keeps adHeight, the
 * room in world units that screens leave for it at the bottom. Banners run only once Init has
 * started the ad service (MobClix builds) and stop when it is disposed; the banner turns with the
 * screen.
 */
using UnityEngine;

public class AdvertManager
{
	public enum BannerAdType
	{
		CenterBottom
	}

	public static float adHeight;

	/// <summary>
	/// The screen orientation the banner is laid out for.
	/// </summary>
	public static ScreenOrientation bannerOrientation = ScreenOrientation.Portrait;

	static bool started;
	static bool displaying;

	public static void Init()
	{
		started = true;
	}

	public static void Update()
	{
	}

	public static void Dispose()
	{
		displaying = false;
		started = false;
	}

	public static void Event_App_Suspend()
	{
	}

	public static void Event_App_Resume()
	{
	}

	public static void Event_Orientation_Change()
	{
		bannerOrientation = Screen.orientation;
	}

	public static bool IsDisplayingBanner()
	{
		return displaying;
	}

	public static void Banner_Show(BannerAdType pType)
	{
		displaying = started;
	}

	public static void Banner_Hide()
	{
		displaying = false;
	}
}
