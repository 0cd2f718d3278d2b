// Stand-in for Unity's Application, Debug, Screen and SystemInfo (the engine is not available here).
// The host sets the platform and the persistent data folder; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer
	}

	public static class Application
	{
		/// <summary>Settable by the host; LinuxPlayer by default.</summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }
		public static bool isPlaying { get { return true; } }

		private static string m_persistentDataPath;

		/// <summary>A folder the host sets (tests give each test its own); a temporary folder otherwise.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (m_persistentDataPath == null) m_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
				Directory.CreateDirectory(m_persistentDataPath);
				return m_persistentDataPath;
			}
			set { m_persistentDataPath = value; }
		}

		/// <summary>Engine scenes are not written: loading one, by its build index, destroys the roots not kept and sends OnLevelWasLoaded at once.</summary>
		public static void LoadLevel(int index)
		{
			PlayerLoop.LoadLevel(index);
		}

		public static void Quit() { PlayerLoop.RequestQuit(); }

		/// <summary>Opens nothing: prints the URL and keeps it for the host to read.</summary>
		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static readonly List<string> OpenedURLs = new List<string>();
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	/// <summary>A fixed portrait screen.</summary>
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static float dpi { get { return 326f; } }
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceModel { get { return "Stand-in"; } }
		public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
	}
}
