// Stand-in for Prime31's Chartboost event manager (Android): the static events ChartBoostAndroid raises.
using System;
using UnityEngine;

public class ChartBoostAndroidManager : MonoBehaviour
{
	public static event Action<string> didCacheInterstitialEvent;
	public static event Action<string> didFailToLoadInterstitialEvent;
	public static event Action<string> didShowInterstitialEvent;
	// Passes "close" or "click".
	public static event Action<string> didFinishInterstitialEvent;

	/// <summary>
	/// Here ChartBoostAndroid raises these events directly, within its own calls. Prime31's manager
	/// raises them when the native plug-in sends messages to its game object.
	/// </summary>
	internal static void DidCacheInterstitial(string location)
	{
		if (didCacheInterstitialEvent != null)
			didCacheInterstitialEvent(location);
	}

	internal static void DidFailToLoadInterstitial(string location)
	{
		if (didFailToLoadInterstitialEvent != null)
			didFailToLoadInterstitialEvent(location);
	}

	internal static void DidShowInterstitial(string location)
	{
		if (didShowInterstitialEvent != null)
			didShowInterstitialEvent(location);
	}

	internal static void DidFinishInterstitial(string reason)
	{
		if (didFinishInterstitialEvent != null)
			didFinishInterstitialEvent(reason);
	}
}
