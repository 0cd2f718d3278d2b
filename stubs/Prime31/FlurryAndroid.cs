// Stand-in for Prime31's Flurry analytics plug-in (Android): keeps the session state and a copy of every logged event.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static bool sessionOpen;
	public static string apiKey;
	public static List<(string eventName, Dictionary<string, string> parameters)> events = new List<(string, Dictionary<string, string>)>();

	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
	{
		FlurryAndroid.apiKey = apiKey;
		sessionOpen = true;
	}

	public static void onEndSession()
	{
		sessionOpen = false;
	}

	public static void logEvent(string eventName)
	{
		events.Add((eventName, null));
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		events.Add((eventName, new Dictionary<string, string>(parameters)));
	}
}
