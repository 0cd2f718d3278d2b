// Stand-in for Prime31's Facebook event manager: the static events FacebookAndroid raises.
using System;

namespace Prime31
{
	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action reauthorizationSucceededEvent;
		public static event Action<string> reauthorizationFailedEvent;
		public static event Action<string> dialogCompletedWithUrlEvent;
		public static event Action<string> dialogFailedEvent;

		internal static void SessionOpened()
		{
			if (sessionOpenedEvent != null)
				sessionOpenedEvent();
		}

		internal static void ReauthorizationSucceeded()
		{
			if (reauthorizationSucceededEvent != null)
				reauthorizationSucceededEvent();
		}

		internal static void ReauthorizationFailed(string error)
		{
			if (reauthorizationFailedEvent != null)
				reauthorizationFailedEvent(error);
		}

		internal static void DialogCompletedWithUrl(string url)
		{
			if (dialogCompletedWithUrlEvent != null)
				dialogCompletedWithUrlEvent(url);
		}
	}
}
