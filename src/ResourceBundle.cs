/*
 * One named group of assets (sounds and the like) that ResourceManager keeps, over a folder of
 * Resources: Load readies it and RetrieveAsset returns one of its assets by name, or null.
 */
using UnityEngine;

public class ResourceBundle
{
	string folder;

	public ResourceBundle(string pFolder)
	{
		folder = pFolder;
	}

	/// <summary>
	/// Nothing to fetch: the folder ships with the game, and each asset loads when retrieved.
	/// </summary>
	public void Load()
	{
	}

	public Object RetrieveAsset(string pAssetName)
	{
		return Resources.Load(folder + "/" + pAssetName);
	}
}
