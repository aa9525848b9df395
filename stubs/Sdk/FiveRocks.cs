// Stand-in for the FiveRocks analytics SDK: prints each call.
using System;

namespace FiveRocksUnity
{
	public static class FiveRocks
	{
		/// <summary>
		/// Calls only print their name and arguments, while the SDK sends them to its analytics
		/// service.
		/// </summary>
		static void Print(string call, params object[] args)
		{
			Console.WriteLine("FiveRocks." + call + " " + string.Join(" ", args));
		}

		public static void SetUserId(string userId)
		{
			Print("SetUserId", userId);
		}

		public static void SetUserLevel(int userLevel)
		{
			Print("SetUserLevel", userLevel);
		}

		public static void SetUserFriendCount(int friendCount)
		{
			Print("SetUserFriendCount", friendCount);
		}

		public static void SetUserCohortVariable(int index, string value)
		{
			Print("SetUserCohortVariable", index, value);
		}

		public static void TrackPurchase(string productName, string currencyCode, double productPrice, string campaignId)
		{
			Print("TrackPurchase", productName, currencyCode, productPrice, campaignId);
		}

		public static void TrackEvent(string category, string name, long value)
		{
			Print("TrackEvent", category, name, value);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
			Print("TrackEvent", category, name, parameter1, parameter2, value);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, string value1Name, long value1, string value2Name, long value2)
		{
			Print("TrackEvent", category, name, parameter1, parameter2, value1Name, value1, value2Name, value2);
		}
	}
}
