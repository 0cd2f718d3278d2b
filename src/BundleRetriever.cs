/*
 * Loads a platform-specific asset bundle. It prefers a copy under the persistent data path and
 * otherwise downloads from the remote location, then writes the bytes into the local folder so
 * later calls load from disk. RetrieveAssetBundle runs as a coroutine, and callers read the public
 * bundle field after it finishes; the field is null when loading fails. One shared instance is
 * reached through inst.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class BundleRetriever
{
	private static BundleRetriever instance;
	private static readonly string localBundleLocation = Application.persistentDataPath + "/Bundles/";
	private static readonly string remoteBundleLocation = "https://www.bundles.example/test/";
	public AssetBundle bundle;

	public BundleRetriever()
	{
		// A second constructed object logs and stays separate; inst keeps returning the first one.
		if (instance != null)
		{
			Util.Log("BundleRetriever instance is not null");
			return;
		}
		instance = this;
	}
	~BundleRetriever()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public static BundleRetriever inst
	{
		get
		{
			if (instance == null)
			{
				new BundleRetriever();
			}
			return instance;
		}
	}

	public IEnumerator RetrieveAssetBundle(string bundleName)
	{
		WWW download = null;
		string downloadPath = string.Empty;

		bundleName = AddPlatformToBundleName(bundleName);

		if (IsBundleStoredLocally(bundleName))
		{
			Util.Log("Bundle is stored locally.");
			downloadPath = "file://" + localBundleLocation + bundleName;
		}
		else
		{
			Util.Log("Bundle is stored remotely.");
			downloadPath = remoteBundleLocation + bundleName;
		}

		Util.Log("Downloading " + downloadPath);
		download = new WWW(downloadPath);
		// The coroutine resumes only when the request has completed, whether it came from the
		// local file or the network.
		yield return download;
		Util.Log("Download finished.");
		if (download.assetBundle != null)
		{
			Util.Log("Asset bundle downloaded successfully.");
			bundle = download.assetBundle;

			if (!Directory.Exists(localBundleLocation))
			{
				Directory.CreateDirectory(localBundleLocation);
			}

			// A bundle that was read from the local file is also written back, replacing the file
			// with the same bytes.
			using (FileStream saveStream = new FileStream(localBundleLocation + bundleName, FileMode.Create))
			{
				saveStream.Write(download.bytes, 0, download.bytes.Length);
			}
		}
		else
		{
			bundle = null;
		}
		download.Dispose();
	}

	private bool IsBundleStoredLocally(string bundleName)
	{
		string fileName = localBundleLocation + bundleName;
		if (File.Exists(fileName))
		{
			Util.Log("File exists at " + fileName);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Cuts the name at its first dot, adds a platform suffix, then adds .unity3d. Example:
	/// "levels.pack" becomes "levels_android.unity3d" on Android and "levels_apple.unity3d" on
	/// iPhone or in the editors. Other platforms get no suffix, giving "levels.unity3d".
	/// </summary>
	public string AddPlatformToBundleName(string bundleName)
	{
		int idx = bundleName.IndexOf(".");
		string bn = bundleName;
		if (idx != -1)
		{
			bn = bundleName.Substring(0, idx);
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.WindowsEditor)
		{
			bn = bn + "_apple";
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			bn = bn + "_android";
		}

		bn = bn + ".unity3d";

		return bn;
	}
}
