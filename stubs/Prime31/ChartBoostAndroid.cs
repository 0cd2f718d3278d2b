// Stand-in for Prime31's Chartboost plug-in (Android): keeps the cached and shown locations; showing a cached location shows and closes it at once.
using System.Collections.Generic;

public static class ChartBoostAndroid
{
	public static List<string> cached = new List<string>();
	public static List<string> shown = new List<string>();
	public static bool started;

	public static void init(string appId, string appSignature)
	{
	}

	public static void onStart()
	{
		started = true;
	}

	public static void onStop()
	{
		started = false;
	}

	public static void onDestroy()
	{
		started = false;
	}

	public static void cacheInterstitial(string location)
	{
		if (!cached.Contains(location))
			cached.Add(location);
		ChartBoostAndroidManager.DidCacheInterstitial(location);
	}

	public static void showInterstitial(string location)
	{
		if (cached.Remove(location))
		{
			shown.Add(location);
			ChartBoostAndroidManager.DidShowInterstitial(location);
			ChartBoostAndroidManager.DidFinishInterstitial("close");
		}
		else
		{
			ChartBoostAndroidManager.DidFailToLoadInterstitial(location);
		}
	}
}
