/*
 * Connects to the game's remote service and builds the address of a file in its file store.
 */
using System;
using UnityEngine;

public class PlayerIOManager : MonoBehaviour
{
	/// <summary>
	/// Calls pConnected once connected.
	/// </summary>
	public void Connect(Action pConnected)
	{
	}

	public string GetGameFSUrl(string pPath)
	{
		return string.Empty;
	}
}
