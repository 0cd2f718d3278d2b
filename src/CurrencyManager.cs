/*
 * The frenzy mode's coins: the player's balance, the coin and bonus amounts looked up by key, the
 * purchased doubler, and saving the balance. The amounts come from the Currency table in Resources;
 * the balance and the doubler are kept in their own save file beside the profile.
 */
public class CurrencyManager
{
	private const string AMOUNTS_PATH = "Currency";
	private const string SAVE_NAME = "currency";
	private const string COINS_KEY = "coins";
	private const string DOUBLER_KEY = "doubler";
	private const int DOUBLER_FACTOR = 2;

	private static JsonNetFile amounts = null;
	private static DataFile currencyData = null;

	public static void Init()
	{
		amounts = new JsonNetFile(AMOUNTS_PATH);
		currencyData = new DataFile(SaveUtil.GetInternalDataPath() + "/" + SAVE_NAME + ".txt");
	}

	public static void Event_LevelLoaded()
	{
		SaveCurrencyData();
	}

	public static void Event_App_Suspend()
	{
		SaveCurrencyData();
	}

	public static void Event_App_Resume()
	{
	}

	public static void Event_App_Quit()
	{
		SaveCurrencyData();
	}

	/// <summary>
	/// The amount stored under pKey (coins, or seconds for time bonuses).
	/// </summary>
	public static int GetAmount(string pKey)
	{
		return amounts.GetIntValue(pKey);
	}

	public static int GetCoins()
	{
		return currencyData.GetInt(COINS_KEY, 0);
	}

	/// <summary>
	/// Adds coins to the balance and returns the amount added. Purchased coins pass false for
	/// pApplyDoubler.
	/// </summary>
	public static int Earn(int pAmount, bool pApplyDoubler)
	{
		int earned = pAmount;
		if (pApplyDoubler && currencyData.GetBool(DOUBLER_KEY, false))
		{
			earned *= DOUBLER_FACTOR;
		}
		currencyData.SetInt(COINS_KEY, currencyData.GetInt(COINS_KEY, 0) + earned);
		return earned;
	}

	public static void PurchaseDoubler()
	{
		currencyData.SetBool(DOUBLER_KEY, true);
		SaveCurrencyData();
	}

	/// <summary>
	/// Writes the balance and the doubler; builds without the frenzy mode never Init, so there is
	/// nothing to write.
	/// </summary>
	public static void SaveCurrencyData()
	{
		if (currencyData != null)
		{
			currencyData.Flush(false);
		}
	}
}
