using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class AdTests : World
{
	/// <summary>A file store on a free loopback port: once opened, answers /BagIt/bag_ads.txt with the text given, counting its answers.</summary>
	private sealed class FileStore : IDisposable
	{
		public readonly string url;
		public int answered;
		public readonly ManualResetEventSlim opened = new ManualResetEventSlim();
		private readonly HttpListener listener = new HttpListener();

		public FileStore(string adSettings)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			listener.Prefixes.Add(url + "/");
			listener.Start();
			new Thread(() => {
				try {
					while (true) {
						HttpListenerContext context = listener.GetContext();
						opened.Wait();
						if (context.Request.Url.AbsolutePath == "/BagIt/bag_ads.txt") {
							byte[] body = Encoding.UTF8.GetBytes(adSettings);
							context.Response.OutputStream.Write(body, 0, body.Length);
						} else {
							context.Response.StatusCode = 404;
						}
						context.Response.Close();
						Interlocked.Increment(ref answered);
					}
				} catch (HttpListenerException) {
				} catch (ObjectDisposedException) {
				}
			}) { IsBackground = true }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}
	}

	/// <summary>Runs frames paced to the wall clock, as the start program does, while the network answers.</summary>
	private static bool RunInRealTimeUntil(Func<bool> condition, float seconds)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition()) {
			if (clock.Elapsed.TotalSeconds > seconds) return false;
			Thread.Sleep(5);
			PlayerLoop.Frame();
		}
		return true;
	}

	private static int continued;

	/// <summary>Ends a level as the results screen does; true when an interstitial was shown for it.</summary>
	private static bool LevelEnd()
	{
		int shown = ChartBoostAndroid.shown.Count;
		Managers.ChartBoost.OnLeavingGameLevel(() => continued++);
		return ChartBoostAndroid.shown.Count > shown;
	}

	/// <summary>Boots with the file store answering the ad settings given, and runs until the game has taken them in.</summary>
	private static void BootFetching(string fetched)
	{
		using (FileStore store = new FileStore(fetched)) {
			PlayerIOManager.gameFSBaseUrl = store.url;
			Program.Boot();
			// Both reads of the settings below take in the saved copy before the fetched one replaces it.
			store.opened.Set();
			// Chartboost reads its settings on waking, not again on the launch's resume while that
			// read is under way; the game takes in the answer within the half second that follows.
			Assert.True(RunInRealTimeUntil(() => store.answered == 1, 10f), "the settings were not fetched");
			RunInRealTimeUntil(() => false, 0.5f);
		}
		Settle();
	}

	[Fact]
	public void AnInterstitialFollowsEveryNthLevelEndWithNFromTheFetchedSettings()
	{
		BuildSettings.BuildVariant = HVBuildVariant.AdUnlock;
		ChartBoostAndroid.cached.Clear();
		string saved = Path.Combine(dataPath, "bag_ads.txt");
		File.WriteAllText(saved, "{ \"Level_Ends_Before_Ads\": 1, \"Level_Ends_Between_Ads\": 3 }");
		string fetched = "{ \"Level_Ends_Between_Ads\": 2 }";
		BootFetching(fetched);
		Assert.Equal(fetched, File.ReadAllText(saved));

		// One level end before any ad (the saved copy), then an ad every second one (the fetched copy over the saved).
		continued = 0;
		bool[] ads = { LevelEnd(), LevelEnd(), LevelEnd(), LevelEnd(), LevelEnd() };
		Assert.Equal(new[] { false, false, true, false, true }, ads);
		Assert.Equal(5, continued);
		Assert.Equal("OnLevelComplete", ChartBoostAndroid.shown[ChartBoostAndroid.shown.Count - 1]);
	}

	[Fact]
	public void OnceAdFreeIsOwnedNoLevelEndShowsAnAd()
	{
		BuildSettings.BuildVariant = HVBuildVariant.AdUnlock;
		BootToMainMenu();
		// What buying ad-free leaves in the profile.
		Managers.Profile.IAP_AdFree_Set(true);
		Settle();

		continued = 0;
		for (int i = 0; i < 8; i++) Assert.False(LevelEnd());
		Assert.Equal(8, continued);
	}

	[Fact]
	public void AfterTheUpsellIntervalTheAdFreeOfferReplacesTheAdAndTheGameGoesOn()
	{
		BuildSettings.BuildVariant = HVBuildVariant.AdUnlock;
		BootFetching("{ \"Level_Ends_Between_Ads\": 2, \"Show_Upsell_Interval\": 1 }");

		// The launch's interstitial makes one ad shown, so the first turn for an ad offers ad-free
		// instead, and the next level end has the ad; either way the game goes on.
		continued = 0;
		bool[] ads = { LevelEnd(), LevelEnd(), LevelEnd(), LevelEnd() };
		Assert.Equal(new[] { false, false, true, false }, ads);
		Assert.Equal(4, continued);
		Assert.Equal(1, PopupManager.GetPopupQueueLength());
	}
}
