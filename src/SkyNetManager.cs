/*
 * Starts and stops the SkyNet services used by SkyNet and China Mobile builds: Init creates the
 * SkyNetSDKController object that relays the SDK's callbacks, and Dispose destroys it.
 */
using UnityEngine;

public class SkyNetManager
{
	static GameObject controller;

	public static void Init()
	{
		if (BuildSettings.BuildTarget == HVBuildTarget.SkyNet || BuildSettings.BuildTarget == HVBuildTarget.ChinaMobile)
		{
			controller = new GameObject("SkyNetSDKController");
			controller.AddComponent<SkyNetSDKController>();
		}
	}

	public static void Dispose()
	{
		if (controller != null)
		{
			Object.Destroy(controller);
			controller = null;
		}
	}
}
