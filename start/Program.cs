/*
 * Plays the Unity player's part: creates the object that the first scene would hold, tells the
 * game it is running (OnApplicationPause(false), as a device does at launch) and runs the player
 * loop, paced to the wall clock, until the game quits or for the seconds given as the first
 * argument.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.PositiveInfinity;
		Boot();
		Stopwatch clock = Stopwatch.StartNew();
		while (!PlayerLoop.QuitRequested && UnityEngine.Time.realtimeSinceStartup < seconds) {
			PlayerLoop.Frame();
			int ahead = (int)(UnityEngine.Time.realtimeSinceStartup * 1000f - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
		if (!PlayerLoop.QuitRequested) Application.Quit();
		PlayerLoop.RunFrames(0); // sends OnApplicationQuit
		return 0;
	}

	/// <summary>
	/// The first scene's object, its first frame, and the launch's resume.
	/// </summary>
	public static void Boot()
	{
		new GameObject("Managers").AddComponent<Managers>();
		PlayerLoop.Frame();
		PlayerLoop.Pause(false);
	}
}
