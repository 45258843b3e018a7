using System;
using System.Collections.Generic;
using UnityEngine;

// Analytics events (M_ purchases, S_ system, G_ game, J_ user journey): logged to the console and kept for the session.
public class PTAnalytics
{
	public class Event
	{
		public string m_strName;
		public Dictionary<string, string> m_dictParameters;
	}

	private static List<Event> s_aEvents = new List<Event>();

	public static void LogEventWithParameters(string strEvent, Dictionary<string, string> dictParameters)
	{
		Event e = new Event();
		e.m_strName = strEvent;
		e.m_dictParameters = dictParameters != null ? new Dictionary<string, string>(dictParameters) : new Dictionary<string, string>();
		s_aEvents.Add(e);

		string strParams = string.Empty;
		foreach (KeyValuePair<string, string> kv in e.m_dictParameters)
		{
			strParams += " " + kv.Key + "=" + kv.Value;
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

	public static List<Event> GetLoggedEvents()
	{
		return s_aEvents;
	}
}
