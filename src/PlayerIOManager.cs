/*
 * Connects to the game's remote service and builds the address of a file in its file store. No
 * such service runs here: connecting succeeds at once, and the file store is the server at
 * gameFSBaseUrl, an address on this machine.
 */
using System;
using UnityEngine;

public class PlayerIOManager : MonoBehaviour
{
	/// <summary>
	/// Where the file store is served; a path is appended as it is given.
	/// </summary>
	public static string gameFSBaseUrl = "http://127.0.0.1:8080";

	/// <summary>
	/// Calls pConnected once connected.
	/// </summary>
	public void Connect(Action pConnected)
	{
		pConnected();
	}

	public string GetGameFSUrl(string pPath)
	{
		return gameFSBaseUrl + pPath;
	}
}
