// Stand-in for the GameAnalytics plug-in's GA API (no network here): keeps the keys and every event it is sent, in memory.
using System.Collections.Generic;

public static class GA
{
	public static class SettingsGA
	{
		public static string GameKey;
		public static string ApiKey;
	}

	public static class API
	{
		public static class Design
		{
			public static List<(string eventName, float? eventValue)> events = new List<(string, float?)>();

			public static void NewEvent(string eventName)
			{
				events.Add((eventName, null));
			}

			public static void NewEvent(string eventName, float eventValue)
			{
				events.Add((eventName, eventValue));
			}
		}

		public static class Business
		{
			public static List<(string eventName, string currency, int amount)> events = new List<(string, string, int)>();

			public static void NewEvent(string eventName, string currency, int amount)
			{
				events.Add((eventName, currency, amount));
			}
		}
	}
}
