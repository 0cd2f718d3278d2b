/*
 * Opens web pages and store pages: plain URLs, each store's page for the game, and the trailer,
 * feedback and referral pages.
 */
public class WWWManager
{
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
	}

	public static void OpenStore(string pUrl)
	{
	}

	public static void OpenNookStore()
	{
	}

	public static void OpenSamsungStore()
	{
	}

	public static void OpenTMobileStore()
	{
	}

	public static void OpenFuhuStore()
	{
	}

	public static void Trailer_Show()
	{
	}

	public static void Feedback_Show()
	{
	}

	public static void Referral_Show()
	{
	}
}
