/*
 * One named group of assets (sounds and the like) that ResourceManager keeps: Load readies it and
 * RetrieveAsset returns one of its assets by name.
 */
public class ResourceBundle
{
	public void Load()
	{
	}

	public UnityEngine.Object RetrieveAsset(string pAssetName)
	{
		return null;
	}
}
