/*
 * The frenzy mode's coins: the player's balance, the coin and bonus amounts looked up by key, the
 * purchased doubler, and saving the balance.
 */
public class CurrencyManager
{
	public static void Init()
	{
	}

	public static void Event_LevelLoaded()
	{
	}

	public static void Event_App_Suspend()
	{
	}

	public static void Event_App_Resume()
	{
	}

	public static void Event_App_Quit()
	{
	}

	/// <summary>
	/// The amount stored under pKey (coins, or seconds for time bonuses).
	/// </summary>
	public static int GetAmount(string pKey)
	{
		return 0;
	}

	/// <summary>
	/// Adds coins to the balance and returns the amount added. Purchased coins pass false for
	/// pApplyDoubler.
	/// </summary>
	public static int Earn(int pAmount, bool pApplyDoubler)
	{
		return 0;
	}

	public static void PurchaseDoubler()
	{
	}

	public static void SaveCurrencyData()
	{
	}
}
