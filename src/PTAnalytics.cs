using System;
using System.Collections.Generic;
using UnityEngine;

// Analytics events (M_ purchases, S_ system, G_ game, J_ user journey): logged to the console
// as "Analytics: <event> <key>=<value> ...".
public class PTAnalytics
{
	public static void LogEventWithParameters(string strEvent, Dictionary<string, string> dictParameters)
	{
		string strParams = string.Empty;
		if (dictParameters != null)
		{
			foreach (KeyValuePair<string, string> kv in dictParameters)
			{
				strParams += " " + kv.Key + "=" + kv.Value;
			}
		}
		Debug.Log("Analytics: " + strEvent + strParams);
	}

	// User-journey funnel event.
	public static void UJEvent(string strEvent, Dictionary<string, string> dictParameters = null)
	{
		LogEventWithParameters(strEvent, dictParameters);
	}

	public static TimeSpan GetTotalActiveTime()
	{
		return TimeSpan.FromSeconds(Time.realtimeSinceStartup);
	}
}
