/*
 * Tracks whether the daily challenge can be played, using the back end's synced UTC time and the
 * UTC date it was last started. RefreshChallengeState sets the stored state from the challenge,
 * login, time validity and the minute of the UTC day. IsChallengeAvailable refreshes before
 * reading, but IsChallengeActive, IsProcessingResults, IsChallengeClearedToday and GetGoldCost
 * only read the stored state, so they need a refresh first. OnChallengeStarted stamps the day, and
 * Save and Load persist it.
 */
using UnityEngine;
using System.Collections.Generic;

// The daily (endless) challenge: one a UTC day by the back end's synced time, results processed just after midnight,
// played once a day (a replay costs gold)
public class GameDataDailyChallenge
{
	/// <summary>
	/// Length of the window after UTC midnight: at 00:07 UTC, 7 minutes have elapsed, which is
	/// under 10, so the state is ProcessingResults and the countdown is 3 minutes.
	/// </summary>
	const int c_iProcessingMinutes = 10;
	const int c_iReplayGoldCost = 10;

	enum EState
	{
		NotAvailable,
		ProcessingResults,
		Active,
	}

	GameDataChallenge m_Challenge;
	EState m_eState = EState.NotAvailable;
	/// <summary>
	/// MinValue means never played; only a date-only value can equal Now().Date in
	/// IsChallengeClearedToday.
	/// </summary>
	System.DateTime m_LastPlayedDay = System.DateTime.MinValue;	// UTC date the challenge was last played

	public void SetChallenge(GameDataChallenge chal)
	{
		m_Challenge = chal;
	}

	public GameDataChallenge GetChallenge()
	{
		return m_Challenge;
	}

	public void ResetProgress()
	{
		m_LastPlayedDay = System.DateTime.MinValue;
		m_eState = EState.NotAvailable;
	}

	public void Load()
	{
		string str = GameData.LoadString("Daily.LastPlayedDay", null);
		// A missing or empty key restores MinValue; otherwise the decimal string written by Save
		// is turned back into a DateTime by FromBinary.
		m_LastPlayedDay = string.IsNullOrEmpty(str) ? System.DateTime.MinValue : System.DateTime.FromBinary(System.Convert.ToInt64(str));
	}

	public void Save()
	{
		GameData.SaveString("Daily.LastPlayedDay", m_LastPlayedDay.ToBinary().ToString());
	}

	static System.DateTime Now()
	{
		return PTBackEnd.GetTime().GetCurrentSyncedUTCTime();
	}

	public void RefreshChallengeState()
	{
		if (m_Challenge == null || !PTBackEnd.IsLoggedIn() || !PTBackEnd.IsSyncedTimeValid())
		{
			m_eState = EState.NotAvailable;
		}
		else if ((Now() - Now().Date).TotalMinutes < c_iProcessingMinutes)
		{
			m_eState = EState.ProcessingResults;
		}
		else
		{
			m_eState = EState.Active;
		}
	}

	public bool IsChallengeActive()
	{
		return m_eState == EState.Active;
	}

	public bool IsProcessingResults()
	{
		return m_eState == EState.ProcessingResults;
	}

	// active and not yet played today
	public bool IsChallengeAvailable()
	{
		RefreshChallengeState();
		return IsChallengeActive() && !IsChallengeClearedToday();
	}

	public bool IsChallengeClearedToday()
	{
		// While the state is NotAvailable the challenge never counts as cleared, so GetGoldCost is
		// 0 then.
		return m_eState != EState.NotAvailable && m_LastPlayedDay == Now().Date;
	}

	// until the next UTC midnight
	public System.TimeSpan GetTimeRemaining()
	{
		// At 21:30 UTC this returns 2:30:00.
		return Now().Date.AddDays(1) - Now();
	}

	public System.TimeSpan GetProcessingResultsCountdown()
	{
		System.TimeSpan ts = Now().Date.AddMinutes(c_iProcessingMinutes) - Now();
		// Once the window has passed the difference is negative and is clamped to zero.
		return (ts > System.TimeSpan.Zero) ? ts : System.TimeSpan.Zero;
	}

	public int GetGoldCost()
	{
		return IsChallengeClearedToday() ? c_iReplayGoldCost : 0;
	}

	public void OnChallengeStarted()
	{
		// Without valid synced time the day is not recorded, but the analytics event is still
		// sent.
		if (PTBackEnd.IsSyncedTimeValid())
		{
			m_LastPlayedDay = Now().Date;
		}

		Dictionary<string, string> dictParameters = new Dictionary<string, string>();
		dictParameters.Add("ChallengeID", (m_Challenge != null) ? m_Challenge.GetID() : string.Empty);
		PTAnalytics.LogEventWithParameters("G_DailyChallengeStart", dictParameters);
	}
}
