// Stand-in for the Playnomics analytics plug-in (no network here): the component keeps its settings, the user info and every transaction, in memory.
using System.Collections.Generic;
using UnityEngine;

namespace PlaynomicsPlugin
{
	public enum TransactionType
	{
		ITEM_PURCHASE,
		UNKNOWN
	}

	public class TransactionCurrency
	{
		public double amount;
		// The virtual currency's name, or "USD" for real money.
		public string name;
		public bool isReal;

		public static TransactionCurrency createVirtual(double amount, string name)
		{
			return new TransactionCurrency() { amount = amount, name = name, isReal = false };
		}

		public static TransactionCurrency createReal(double amount)
		{
			return new TransactionCurrency() { amount = amount, name = "USD", isReal = true };
		}
	}

	public class Playnomics : MonoBehaviour
	{
		public bool EnableLogging;
		public bool TestMode;
		public bool PushNotificationEnabled;

		// Null until startPlaynomics.
		public long? appId;
		// The last userInfo call's arguments, by parameter name.
		public Dictionary<string, object> info;
		public List<(long transactionId, TransactionType type, TransactionCurrency[] currencies, string itemId, int? quantity, string otherUserId)> transactions = new List<(long, TransactionType, TransactionCurrency[], string, int?, string)>();

		public void startPlaynomics(long appId)
		{
			this.appId = appId;
		}

		public void userInfo(string userId, string name, string sex, string year, string imageURL, string email, string altID, int installTime)
		{
			info = new Dictionary<string, object>()
			{
				{ "userId", userId },
				{ "name", name },
				{ "sex", sex },
				{ "year", year },
				{ "imageURL", imageURL },
				{ "email", email },
				{ "altID", altID },
				{ "installTime", installTime },
			};
		}

		public void transaction(long transactionId, TransactionType type, TransactionCurrency[] currencies, string itemId, int? quantity, string otherUserId)
		{
			transactions.Add((transactionId, type, currencies, itemId, quantity, otherUserId));
		}
	}
}
