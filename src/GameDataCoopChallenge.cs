/*
 * The challenge state is worked out from the back end's start and end times against synced server
 * time, while priority missions run on the device clock and are saved as a binary DateTime string.
 * ParseChallengeInfo feeds SetChallengeInfo, which recomputes the state, and each refresh also
 * advances the priority-mission timer, spawning one mission per elapsed period. A rescan clears
 * the current priority missions and restarts that timer. Priority missions live on the challenges
 * in GameData, so their count is read from there rather than kept here.
 */
using UnityEngine;
using System.Collections.Generic;

// The co-op (global) challenge: everybody's progress toward a target between a start and an end time the back end gives,
// with results processed after the end; and the priority missions (challenges with a score multiplier), which appear over time or by a paid rescan.
public class GameDataCoopChallenge
{
	/// <summary>
	/// Length of the results window after the end time; with an end of 12:00, results run until
	/// 12:30.
	/// </summary>
	const int c_iProcessingMinutes = 30;
	/// <summary>
	/// Cap on priority missions at one time, checked before each spawn.
	/// </summary>
	const int c_iMaxPriorityMissions = 3;
	/// <summary>
	/// Hours between automatic spawns, and the wait after a rescan.
	/// </summary>
	const int c_iPriorityMissionHours = 4;
	const int c_iRescanGoldCost = 5;

	enum EState
	{
		NotAvailable,
		WaitingForNext,
		Active,
		ProcessingResults,
	}

	EState m_eState = EState.NotAvailable;
	string m_strChallengeType = string.Empty;
	string m_strDescriptionID = string.Empty;
	/// <summary>
	/// Both times are parsed without a time zone and compared with synced UTC time.
	/// </summary>
	System.DateTime m_StartTime = System.DateTime.MinValue;	// UTC
	System.DateTime m_EndTime = System.DateTime.MinValue;	// UTC
	long m_iGlobalTarget;
	long m_iGlobalProgress;
	/// <summary>
	/// False until a parse succeeds and reset by a failed parse, so the next refresh yields
	/// NotAvailable.
	/// </summary>
	bool m_bHasChallengeInfo = false;
	/// <summary>
	/// MinValue means unset; the next update then starts a fresh four-hour wait.
	/// </summary>
	System.DateTime m_NextPriorityMissionTime = System.DateTime.MinValue;	// device UTC

	public void ResetProgress()
	{
		m_NextPriorityMissionTime = System.DateTime.MinValue;
	}

	public void Load()
	{
		string str = GameData.LoadString("Coop.NextPriorityMissionTime", null);
		// An empty or missing saved value leaves the timer unset instead of failing to parse.
		m_NextPriorityMissionTime = string.IsNullOrEmpty(str) ? System.DateTime.MinValue : System.DateTime.FromBinary(System.Convert.ToInt64(str));
	}

	public void Save()
	{
		GameData.SaveString("Coop.NextPriorityMissionTime", m_NextPriorityMissionTime.ToBinary().ToString());
	}

	// the current challenge as the back end describes it
	public void SetChallengeInfo(string strType, string strDescriptionID, System.DateTime dtStartUTC, System.DateTime dtEndUTC, long iGlobalTarget, long iGlobalProgress)
	{
		m_strChallengeType = strType;
		m_strDescriptionID = strDescriptionID;
		m_StartTime = dtStartUTC;
		m_EndTime = dtEndUTC;
		m_iGlobalTarget = iGlobalTarget;
		m_iGlobalProgress = iGlobalProgress;
		m_bHasChallengeInfo = true;
		RefreshChallengeState();
	}

	// { "type": "Headshots", "description": "STR_...", "start": "yyyy-MM-ddTHH:mm:ss", "end": "...", "target": 100000, "progress": 4000 } (UTC)
	public void ParseChallengeInfo(IDictionary<string, object> data)
	{
		System.DateTime dtStart;
		System.DateTime dtEnd;
		System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
		// Both dates must match the exact invariant pattern; if either fails, only the info flag
		// changes and the older fields stay.
		if (!System.DateTime.TryParseExact(PTBackEndUtil.GetString(data, "start", string.Empty), "yyyy-MM-dd\\THH:mm:ss", ci, System.Globalization.DateTimeStyles.None, out dtStart) ||
			!System.DateTime.TryParseExact(PTBackEndUtil.GetString(data, "end", string.Empty), "yyyy-MM-dd\\THH:mm:ss", ci, System.Globalization.DateTimeStyles.None, out dtEnd))
		{
			m_bHasChallengeInfo = false;
			return;
		}

		SetChallengeInfo(PTBackEndUtil.GetString(data, "type", string.Empty), PTBackEndUtil.GetString(data, "description", string.Empty), dtStart, dtEnd,
			PTBackEndUtil.GetLong(data, "target", 0), PTBackEndUtil.GetLong(data, "progress", 0));
	}

	static System.DateTime Now()
	{
		// Challenge timing uses back-end synced time, unlike the device clock used for priority
		// missions.
		return PTBackEnd.GetTime().GetCurrentSyncedUTCTime();
	}

	public void RefreshChallengeState()
	{
		// Without info, a login or a valid synced time, the challenge is unavailable whatever the
		// dates say.
		if (!m_bHasChallengeInfo || !PTBackEnd.IsLoggedIn() || !PTBackEnd.IsSyncedTimeValid())
		{
			m_eState = EState.NotAvailable;
		}
		else if (Now() < m_StartTime)
		{
			m_eState = EState.WaitingForNext;
		}
		else if (Now() < m_EndTime)
		{
			m_eState = EState.Active;
		}
		else if (Now() < m_EndTime.AddMinutes(c_iProcessingMinutes))
		{
			// Example: with an end of 12:00, a time of 12:10 gives ProcessingResults, and from
			// 12:30 the state falls back to NotAvailable.
			m_eState = EState.ProcessingResults;
		}
		else
		{
			m_eState = EState.NotAvailable;
		}

		// Every state refresh also ticks the priority-mission timer.
		UpdatePriorityMissions();
	}

	// bRefresh: work the state out again first
	public bool IsChallengeActive(bool bRefresh = true)
	{
		// Passing false reads the cached state, so OnChallengeStarted does not spawn missions as a
		// side effect.
		if (bRefresh)
		{
			RefreshChallengeState();
		}
		return m_eState == EState.Active;
	}

	public bool IsWaitingForNextChallenge()
	{
		return m_eState == EState.WaitingForNext;
	}

	public bool IsProcessingResults()
	{
		return m_eState == EState.ProcessingResults;
	}

	public System.TimeSpan GetProcessingResultsCountdown()
	{
		// Clamped at zero so that an expired window never yields a negative span.
		System.TimeSpan ts = m_EndTime.AddMinutes(c_iProcessingMinutes) - Now();
		return (ts > System.TimeSpan.Zero) ? ts : System.TimeSpan.Zero;
	}

	public string GetChallengeType()
	{
		return m_strChallengeType;
	}

	public string GetChallengeDescriptionString()
	{
		return string.Format(Text.Get(m_strDescriptionID), m_iGlobalTarget);
	}

	// bActive: the time left of the running challenge; else the time until the next one starts
	public string GetTimeRemainingString(bool bActive)
	{
		System.TimeSpan ts = (bActive ? m_EndTime : m_StartTime) - Now();
		if (ts < System.TimeSpan.Zero)
		{
			ts = System.TimeSpan.Zero;
		}
		// Days appear only when at least a full day remains; 26h 5m shows as 1d 02:05:00.
		if (ts.Days > 0)
		{
			return string.Format("{0}d {1:D2}:{2:D2}:{3:D2}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
		}
		return string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
	}

	public string GetGlobalProgressString()
	{
		return string.Format("{0:N0} / {1:N0}", m_iGlobalProgress, m_iGlobalTarget);
	}

	// 0..1
	public float GetGlobalProgressBarFill()
	{
		// A zero or negative target gives an empty bar instead of dividing by zero.
		if (m_iGlobalTarget <= 0)
		{
			return 0.0f;
		}
		return Mathf.Clamp01((float)m_iGlobalProgress / m_iGlobalTarget);
	}

	// a priority mission played while the challenge runs counts toward it
	public void OnChallengeStarted()
	{
		GameDataChallenge chal = GameData.GetInstance().GetCurrentChallenge();
		// The start event is logged only for a priority mission played while the challenge is
		// active.
		if (chal != null && chal.IsPriorityMission() && IsChallengeActive(false))
		{
			Dictionary<string, string> dictParameters = new Dictionary<string, string>();
			dictParameters.Add("ChallengeID", chal.GetID());
			dictParameters.Add("Multiplier", chal.GetPriorityMissionMultiplier().ToString());
			PostAnalyticsEvent("G_GlobalChallengeStart", dictParameters);
		}
	}

	public void PostAnalyticsEvent(string strEvent, Dictionary<string, string> dictExtra)
	{
		Dictionary<string, string> dictParameters = new Dictionary<string, string>();
		dictParameters.Add("ChallengeType", m_strChallengeType);
		dictParameters.Add("PriorityMissions", GetNumPriorityMissions().ToString());
		dictParameters.Add("PlayerLevel", (GameData.GetInstance().GetPlayerData().GetCurrentLevel() + 1).ToString());
		if (dictExtra != null)
		{
			foreach (KeyValuePair<string, string> kv in dictExtra)
			{
				// Extra keys overwrite the common ones when they share a name.
				dictParameters[kv.Key] = kv.Value;
			}
		}
		PTAnalytics.LogEventWithParameters(strEvent, dictParameters);
	}

	// Priority missions ------

	public int GetNumPriorityMissions()
	{
		return GameData.GetInstance().GetPriorityMissions().Count;
	}

	// makes up to iCount more unlocked story missions priority missions (x2 or x3), at most c_iMaxPriorityMissions in all
	public void SpawnPriorityMissions(int iCount)
	{
		List<GameDataChallenge> candidates = new List<GameDataChallenge>();
		foreach (GameDataChallenge chal in GameData.GetInstance().GetAllChallenges())
		{
			// Candidates are unlocked, not already priority missions, and counted in mission
			// totals.
			if (chal.IsUnlocked() && !chal.IsPriorityMission() && chal.IncludeInMissionTotals())
			{
				candidates.Add(chal);
			}
		}

		// Stops after iCount picks, when candidates run out, or at the cap of three; the count is
		// read again on each pass.
		for (int i = 0; i < iCount && candidates.Count > 0 && GetNumPriorityMissions() < c_iMaxPriorityMissions; i++)
		{
			int iPick = Random.Range(0, candidates.Count);
			// Random.Range with ints excludes the upper bound, so the multiplier is 2 or 3.
			candidates[iPick].SetAsPriorityMission(Random.Range(2, 4));
			candidates.RemoveAt(iPick);
		}
	}

	// a paid rescan: the missions go and the timer starts again
	public void OnRescan()
	{
		foreach (GameDataChallenge chal in GameData.GetInstance().GetPriorityMissions())
		{
			// Each current priority mission is set to multiplier 0.
			chal.SetAsPriorityMission(0);
		}
		// The timer restarts from now, so a rescan cannot spawn a mission right away.
		m_NextPriorityMissionTime = PTServerTime.GetDeviceDateTimeUTC().AddHours(c_iPriorityMissionHours);
	}

	public int GetRescanGoldCost()
	{
		return c_iRescanGoldCost;
	}

	public System.TimeSpan GetTimeToNextPriorityMission()
	{
		// Updating first spawns any overdue missions, so the countdown is taken from a future
		// time.
		UpdatePriorityMissions();
		System.TimeSpan ts = m_NextPriorityMissionTime - PTServerTime.GetDeviceDateTimeUTC();
		return (ts > System.TimeSpan.Zero) ? ts : System.TimeSpan.Zero;
	}

	// a new mission each c_iPriorityMissionHours
	void UpdatePriorityMissions()
	{
		System.DateTime dtNow = PTServerTime.GetDeviceDateTimeUTC();
		if (m_NextPriorityMissionTime == System.DateTime.MinValue)
		{
			m_NextPriorityMissionTime = dtNow.AddHours(c_iPriorityMissionHours);
		}

		// Catches up after long gaps: if the due time passed 9 hours ago, spawns are tried at due,
		// +4h and +8h, three tries, each still limited by the cap.
		while (m_NextPriorityMissionTime <= dtNow)
		{
			SpawnPriorityMissions(1);
			m_NextPriorityMissionTime = m_NextPriorityMissionTime.AddHours(c_iPriorityMissionHours);
		}
	}
}
