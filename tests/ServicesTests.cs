using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ServicesTests : World
{
	[Fact]
	public void ABundleLoadsFromTheLocalFolderAndOfflineThereIsNone()
	{
		BootToMainMenu();
		// The Windows player's bundles have no platform in their names.
		Application.platform = RuntimePlatform.WindowsPlayer;
		// The folder is fixed when the class is first touched: in this process, before any test sets its data folder.
		string folder = (string)typeof(BundleRetriever).GetField("localBundleLocation", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		string name = "extras" + Guid.NewGuid().ToString("N");
		Directory.CreateDirectory(folder);
		try {
			using (ZipArchive zip = ZipFile.Open(folder + name + ".unity3d", ZipArchiveMode.Create)) {
				using (StreamWriter w = new StreamWriter(zip.CreateEntry("Extras/greeting.txt").Open())) w.Write("hello");
			}

			Managers.Game.StartCoroutine(BundleRetriever.inst.RetrieveAssetBundle(name));
			PlayerLoop.RunFrames(2);
			Assert.Equal("hello", ((TextAsset)BundleRetriever.inst.bundle.Load("greeting")).text);

			// Not in the folder: asked of the remote address, which cannot be reached here.
			Managers.Game.StartCoroutine(BundleRetriever.inst.RetrieveAssetBundle("missing" + name));
			PlayerLoop.RunFrames(2);
			Assert.Null(BundleRetriever.inst.bundle);
			Assert.False(File.Exists(folder + "missing" + name + ".unity3d"));
		} finally {
			File.Delete(folder + name + ".unity3d");
		}
	}

	[Fact]
	public void ASkyNetBuildHasTheSdkControllerUntilItQuits()
	{
		BuildSettings.BuildTarget = HVBuildTarget.SkyNet;
		SkyNet.enabled = true;
		BootToMainMenu();
		Assert.NotNull(SkyNetSDKController.SharedInstance());
		Assert.Empty(PlayerLoop.Errors);

		Application.Quit();
		PlayerLoop.RunFrames(0);
		PlayerLoop.Frame();
		Assert.True(SkyNetSDKController.SharedInstance() == null);
	}
}
