// Stand-in for Prime31's Facebook plug-in (Android): logging in opens a session for the local player at once; dialogs are recorded and complete at once.
using System.Collections.Generic;

namespace Prime31
{
	public enum FacebookSessionDefaultAudience
	{
		Everyone
	}

	public static class FacebookAndroid
	{
		public static List<(string method, Dictionary<string, string> parameters)> dialogs = new List<(string, Dictionary<string, string>)>();

		public static void init(bool printKeyHash)
		{
		}

		public static bool isSessionValid()
		{
			return Facebook.instance.accessToken != null;
		}

		/// <summary>
		/// The permissions are ignored, whereas the plug-in asks the player to grant them through
		/// Facebook's login.
		/// </summary>
		public static void loginWithReadPermissions(string[] permissions)
		{
			Facebook.instance.accessToken = Facebook.LocalAccessToken;
			FacebookManager.SessionOpened();
		}

		public static void logout()
		{
			Facebook.instance.accessToken = null;
		}

		public static void reauthorizeWithReadPermissions(string[] permissions)
		{
			Reauthorize();
		}

		public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
		{
			Reauthorize();
		}

		public static void showDialog(string method, Dictionary<string, string> parameters)
		{
			dialogs.Add((method, new Dictionary<string, string>(parameters)));
			FacebookManager.DialogCompletedWithUrl("fbconnect://success");
		}

		private static void Reauthorize()
		{
			if (isSessionValid())
				FacebookManager.ReauthorizationSucceeded();
			else
				FacebookManager.ReauthorizationFailed("No open session.");
		}
	}
}
