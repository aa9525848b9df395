using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The server's time, fetched by GetCurrentTime, and date arithmetic. Dates are strings "yyyy-MM-dd-HH-mm-ss".
/// </summary>
public class TimeManager
{
	public const string FORMAT = "yyyy-MM-dd-HH-mm-ss";

	static TimeManager _instance;
	static string _staticLastestTime;

	/// <summary>The server time of the last fetch; null until one succeeds.</summary>
	public string lastestTime;

	public static TimeManager GetInstance()
	{
		if (_instance == null)
			_instance = new TimeManager();
		return _instance;
	}

	public IEnumerator GetCurrentTime()
	{
		WWW www = new WWW(CommonWebAPI.GetWebApiString() + "/time/now");
		yield return www;
		if (www.error != null)
		{
			DebugLogger.LogError("GetCurrentTime: " + www.error);
			yield break;
		}
		lastestTime = _staticLastestTime = json.fromString(www.text).getString("time");
	}

	/// <summary>The server time of this login.</summary>
	public string GetLoginDate()
	{
		return lastestTime;
	}

	public static string GetStaticLastestTime()
	{
		return _staticLastestTime;
	}

	public static DateTime ConvertStringToDateTime(string s)
	{
		return DateTime.ParseExact(s, FORMAT, CultureInfo.InvariantCulture);
	}

	/// <summary>a less b, in seconds.</summary>
	public static double DiffBetweenTwoDateTimesInSecond(string a, string b)
	{
		return (ConvertStringToDateTime(a) - ConvertStringToDateTime(b)).TotalSeconds;
	}

	/// <summary>The day part, "yyyy-MM-dd".</summary>
	public static string GetDate(string time)
	{
		return ConvertStringToDateTime(time).ToString("yyyy-MM-dd");
	}

	/// <summary>Seconds from time to the next midnight.</summary>
	public static double GetTimeToNextDate(string time)
	{
		DateTime t = ConvertStringToDateTime(time);
		return (t.Date.AddDays(1) - t).TotalSeconds;
	}

	/// <summary>"m:ss", or "h:mm:ss" from an hour up; 0 below zero. 3599 gives "59:59" and 3600 "1:00:00".</summary>
	public static string GetRemainingTime(int seconds)
	{
		TimeSpan span = TimeSpan.FromSeconds(Math.Max(seconds, 0));
		return span.TotalHours >= 1 ? (int)span.TotalHours + ":" + span.ToString(@"mm\:ss") : span.Minutes + ":" + span.ToString("ss");
	}
}
