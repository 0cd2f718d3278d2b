/*
 * Small helpers: logging, setting an object's layer with all its children, formatting scores,
 * coins and times for labels, and drawing bounds while debugging.
 */
using UnityEngine;

public class Util
{
	public static void Log(string pMessage)
	{
		Debug.Log(pMessage);
	}

	public static void SetLayerRecursively(GameObject pObject, int pLayer)
	{
		pObject.layer = pLayer;
		foreach (Transform child in pObject.transform)
		{
			SetLayerRecursively(child.gameObject, pLayer);
		}
	}

	public static void SetLayerRecursively(GameObject pObject, string pLayerName)
	{
		SetLayerRecursively(pObject, LayerMask.NameToLayer(pLayerName));
	}

	/// <summary>
	/// Thousands separated, e.g. 12,345.
	/// </summary>
	public static string FormatScore(int pScore)
	{
		return pScore.ToString("N0");
	}

	public static string FormatCoins(int pCoins)
	{
		return pCoins.ToString("N0");
	}

	/// <summary>
	/// Minutes and seconds, e.g. 75 gives 1:15.
	/// </summary>
	public static string FormatMinSec(float pSeconds)
	{
		int seconds = Mathf.Max(0, Mathf.CeilToInt(pSeconds));
		return string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
	}

	/// <summary>
	/// Debug drawing: the box's edges as gizmo lines.
	/// </summary>
	public static void DrawBounds(Bounds pBounds, bool pDepthTest, Color pColor, float pDuration)
	{
		Gizmos.color = pColor;
		Gizmos.DrawLine(pBounds.min, new Vector3(pBounds.max.x, pBounds.min.y, pBounds.min.z));
		Gizmos.DrawLine(pBounds.min, new Vector3(pBounds.min.x, pBounds.max.y, pBounds.min.z));
		Gizmos.DrawLine(new Vector3(pBounds.max.x, pBounds.min.y, pBounds.min.z), pBounds.max);
		Gizmos.DrawLine(new Vector3(pBounds.min.x, pBounds.max.y, pBounds.min.z), pBounds.max);
	}
}
