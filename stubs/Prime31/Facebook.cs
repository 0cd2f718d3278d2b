// Stand-in for Prime31's Facebook Graph API client: answers "me", "me/friends" and "{id}/scores" from memory (the local player, the friends a test adds, the scores as posted).
using System;
using System.Collections.Generic;

namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST
	}

	public class Facebook
	{
		internal const string LocalAccessToken = "local-access-token";

		public static Facebook instance = new Facebook();

		// The local player.
		public static string userId = "100";
		public static string userName = "Local Player";

		// Friends in the Graph API's shape, e.g. { "id": "101", "name": "Ann", "installed": true }; their "scores" are filled in from the scores below.
		public static List<Dictionary<string, object>> friends = new List<Dictionary<string, object>>();

		// Scores by user id, as posted.
		public static Dictionary<string, int> scores = new Dictionary<string, int>();

		// The app the scores belong to; getAppAccessToken sets it.
		public static string appId;

		// While set, no request reaches Facebook: each one fails as an unreachable host does.
		public static bool offline;

		public string accessToken;
		public string appAccessToken;

		public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
		{
			Facebook.appId = appId;
			appAccessToken = appId + "|" + appSecret;
			completionHandler(appAccessToken);
		}

		public void graphRequest(string path, HTTPVerb httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			object result;
			if (offline)
			{
				completionHandler("java.net.UnknownHostException: Unable to resolve host", null);
				return;
			}
			if (accessToken == null)
			{
				result = Error(190, "An active access token must be used.");
			}
			else if (path == "me" && httpMethod == HTTPVerb.GET)
			{
				result = new Dictionary<string, object>()
				{
					{ "id", userId },
					{ "name", userName },
					{ "picture", new Dictionary<string, object>() { { "data", new Dictionary<string, object>() { { "url", "" }, { "is_silhouette", true } } } } },
					{ "scores", Scores(userId) },
				};
			}
			else if (path == "me/friends" && httpMethod == HTTPVerb.GET)
			{
				List<object> data = new List<object>();
				foreach (Dictionary<string, object> friend in friends)
				{
					Dictionary<string, object> copy = new Dictionary<string, object>(friend);
					copy["scores"] = Scores((string)friend["id"]);
					data.Add(copy);
				}
				result = new Dictionary<string, object>() { { "data", data } };
			}
			else if (path.EndsWith("/scores"))
			{
				string id = path.Substring(0, path.Length - "/scores".Length);
				if (id == "me")
					id = userId;
				if (httpMethod == HTTPVerb.POST)
				{
					scores[id] = int.Parse(parameters["score"].ToString());
					result = true;
				}
				else
				{
					result = Scores(id);
				}
			}
			else
			{
				result = Error(100, "Unknown path components: /" + path);
			}
			completionHandler(null, result);
		}

		private static Dictionary<string, object> Scores(string id)
		{
			List<object> data = new List<object>();
			if (scores.ContainsKey(id))
			{
				data.Add(new Dictionary<string, object>()
				{
					{ "score", scores[id] },
					{ "application", new Dictionary<string, object>() { { "id", appId } } },
				});
			}
			return new Dictionary<string, object>() { { "data", data } };
		}

		private static Dictionary<string, object> Error(int code, string message)
		{
			return new Dictionary<string, object>()
			{
				{ "error", new Dictionary<string, object>() { { "code", code }, { "message", message } } },
			};
		}
	}
}
