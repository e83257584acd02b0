using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Time helpers (Unix seconds) and the debug log file.
/// </summary>
public class TSUtil
{
	static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	// Device clock minus server clock, in seconds, set from the version response.
	public static int SERVER_TIME_GAP = 0;

	// The device clock: the machine clock, plus the most game time that the frames ran ahead of it (a host's wait).
	static float ahead = 0f;

	static DateTime Now()
	{
		ahead = Math.Max(ahead, Time.time - Time.realtimeSinceStartup);
		return DateTime.UtcNow.AddSeconds(ahead);
	}

	public static int NowUnixTime()
	{
		return (int)(Now() - epoch).TotalSeconds;
	}

	public static int NowServerUnixTime()
	{
		return NowUnixTime() - SERVER_TIME_GAP;
	}

	public static long NowMillisecondsTime()
	{
		return (long)(Now() - epoch).TotalMilliseconds;
	}

	public static DateTime ConvertFromUnixTimestamp(int timestamp)
	{
		return epoch.AddSeconds(timestamp).ToLocalTime();
	}

	// Seconds as "h:mm:ss"; a time already past shows as 0:00:00.
	public static string ConvertIntTimeToString(int seconds)
	{
		if(seconds < 0)
			seconds = 0;
		return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	// T_Market.CashType of the market's currency: the Korean stores sell in won, the others in dollars.
	public static int getCashType(MarketType market)
	{
		switch(market)
		{
		case MarketType.TSTORE:
		case MarketType.TSTORE_NEW:
		case MarketType.OLLEH:
		case MarketType.OZSTORE:
			return (int)CashType.WON;
		default:
			return (int)CashType.DOLLER;
		}
	}

	public static void WriteLog(string text)
	{
		File.AppendAllText(Path.Combine(Application.persistentDataPath, "log.txt"), text + "\n");
	}
}
