/*
 * Opens web pages and store pages: plain URLs, each store's page for the game, and the trailer,
 * feedback and referral pages.
 */
using UnityEngine;

public class WWWManager
{
	const string NOOK_STORE_URL = "http://store.nook.example/apps/";
	const string SAMSUNG_STORE_URL = "http://apps.samsung.example/app/";
	const string TMOBILE_STORE_URL = "http://apps.tmobile.example/app/";
	const string FUHU_STORE_URL = "http://store.fuhu.example/app/";
	const string TRAILER_URL = "http://www.example.com/game/trailer";
	const string TRAILER_URL_CHINESE = "http://video.example.cn/game/trailer";
	const string FEEDBACK_URL = "http://www.example.com/game/feedback";
	const string REFERRAL_URL = "http://www.example.com/game/tell-a-friend";

	public static void Init()
	{
	}

	public static void Event_App_Suspend()
	{
	}

	public static void Event_App_Resume()
	{
	}

	public static void OpenURL(string pUrl)
	{
		Application.OpenURL(pUrl);
	}

	public static void OpenStore(string pUrl)
	{
		OpenURL(pUrl);
	}

	public static void OpenNookStore()
	{
		OpenStore(NOOK_STORE_URL + StorePage());
	}

	public static void OpenSamsungStore()
	{
		OpenStore(SAMSUNG_STORE_URL + StorePage());
	}

	public static void OpenTMobileStore()
	{
		OpenStore(TMOBILE_STORE_URL + StorePage());
	}

	public static void OpenFuhuStore()
	{
		OpenStore(FUHU_STORE_URL + StorePage());
	}

	/// <summary>
	/// The trailer, on the video site for the Chinese build (BAG_Options shows that link's icon).
	/// </summary>
	public static void Trailer_Show()
	{
		OpenURL(BuildSettings.BuildLanguage == HVBuildLanguage.Chinese ? TRAILER_URL_CHINESE : TRAILER_URL);
	}

	public static void Feedback_Show()
	{
		OpenURL(FEEDBACK_URL);
	}

	public static void Referral_Show()
	{
		OpenURL(REFERRAL_URL);
	}

	/// <summary>
	/// The game's page in a store: the Lite build has its own.
	/// </summary>
	static string StorePage()
	{
		return BuildSettings.BuildVariant == HVBuildVariant.Lite ? "game-lite" : "game";
	}
}
