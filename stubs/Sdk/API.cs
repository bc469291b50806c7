// Stand-in for the phone SDK's Java class com.sdk.API (billing, login and statistics); no phone or store here.
using System.Collections.Generic;
using com.unity3d.player;

namespace com.sdk
{
	/// <summary>
	/// A billing stand-in: a payment is answered as not paid, so nothing is credited, unless a test
	/// sets Paid. The answer goes to the game's "Msg" object as the SDK sends it.
	/// </summary>
	public class API
	{
		// Only tests set this. While false every payment is answered "1" (not paid).
		public static bool Paid;

		// The price list PriceInfo answers: diamond packs [0-3], VIP [4], gift packs [5-6], each "currency amount".
		public static string PriceList = "USD 0.99#USD 4.99#USD 9.99#USD 19.99#USD 2.99#USD 0.99#USD 4.99";

		// What the calls that only record were asked, one "Name arg arg" a call.
		public static List<string> Calls = new List<string>();

		static void Record(string call)
		{
			Calls.Add(call);
		}

		public static void InitSdk()
		{
			Record("InitSdk");
		}

		public static void LoginGame()
		{
			Record("LoginGame");
		}

		public static void LogOut()
		{
			Record("LogOut");
		}

		public static void MoreGame()
		{
			Record("MoreGame");
		}

		public static void PayMoney(string payCode, int count, string orderName, string currency)
		{
			Record("PayMoney " + payCode + " " + count + " " + orderName + " " + currency);
			UnityPlayer.UnitySendMessage("Msg", "PayResult", Paid ? "0" : "1");
		}

		public static void PayStat(float money, float diamondAmount)
		{
			Record("PayStat " + money + " " + diamondAmount);
		}

		public static void RewardVirtual(int diamondAmount, string reason)
		{
			Record("RewardVirtual " + diamondAmount + " " + reason);
		}

		public static void ExpendVirtual(string propName, int itemTotalPrice, int itemAmount)
		{
			Record("ExpendVirtual " + propName + " " + itemTotalPrice + " " + itemAmount);
		}

		public static void LevelBegin(string levelId)
		{
			Record("LevelBegin " + levelId);
		}

		public static void LevelWin(string levelId)
		{
			Record("LevelWin " + levelId);
		}

		public static void LevelFail(string levelId, string reason)
		{
			Record("LevelFail " + levelId + " " + reason);
		}

		public static void MilitaryLevel(string militaryName, string militaryLevel)
		{
			Record("MilitaryLevel " + militaryName + " " + militaryLevel);
		}

		public static string PriceInfo()
		{
			return PriceList;
		}
	}
}
