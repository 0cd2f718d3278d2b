/*
 * Small helpers: logging, setting an object's layer with all its children, formatting scores,
 * coins and times for labels, and drawing bounds while debugging.
 */
using UnityEngine;

public class Util
{
	public static void Log(string pMessage)
	{
	}

	public static void SetLayerRecursively(GameObject pObject, int pLayer)
	{
	}

	public static void SetLayerRecursively(GameObject pObject, string pLayerName)
	{
	}

	public static string FormatScore(int pScore)
	{
		return string.Empty;
	}

	public static string FormatCoins(int pCoins)
	{
		return string.Empty;
	}

	public static string FormatMinSec(float pSeconds)
	{
		return string.Empty;
	}

	public static void DrawBounds(Bounds pBounds, bool pDepthTest, Color pColor, float pDuration)
	{
	}
}
