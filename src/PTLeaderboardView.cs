/*
 * RequestData hides every row and shows the loading panel, then sends the event. OnDataReceived
 * hides the panel and fills the rows from the reply. A reply with an "error" key, without
 * scriptData or without an entries list leaves all rows hidden.
 */
using System.Collections.Generic;
using UnityEngine;

// A challenge's leaderboard on the challenge details screen: asks the back end (GameSparks event
// "GetChallengeLeaderboard", parameter "challengeId") and shows the entries it returns (scriptData.entries:
// rank, displayName, score), one row each.
public class PTLeaderboardView : MonoBehaviour
{
	public UILabel[]	m_aRanks;
	public UILabel[]	m_aNames;
	public UILabel[]	m_aScores;
	public GameObject	m_LoadingPanel;

	public void RequestData(string strChallengeID)
	{
		ShowEntries(null);
		NGUITools.SetActive(m_LoadingPanel, true);

		GameSparks.GameSparksApi.logEventRequest("GetChallengeLeaderboard").addParameter("challengeId", strChallengeID).sendAsync(OnDataReceived);
	}

	private void OnDataReceived(IDictionary<string, object> response)
	{
		System.Collections.IList entries = null;
		if (!response.ContainsKey("error") && response.ContainsKey("scriptData"))
		{
			IDictionary<string, object> data = response["scriptData"] as IDictionary<string, object>;
			if (data != null && data.ContainsKey("entries"))
			{
				entries = data["entries"] as System.Collections.IList;
			}
		}

		NGUITools.SetActive(m_LoadingPanel, false);
		ShowEntries(entries);
	}

	private void ShowEntries(System.Collections.IList entries)
	{
		// The row count comes from m_aNames, so m_aRanks and m_aScores need at least as many
		// labels; entries beyond the last row are not shown.
		for (int i = 0; i < m_aNames.Length; i++)
		{
			IDictionary<string, object> entry = (entries != null && i < entries.Count) ? entries[i] as IDictionary<string, object> : null;
			bool bShow = entry != null;
			if (bShow)
			{
				// A missing rank falls back to the row's position, 1 for the first row.
				m_aRanks[i].text = PTBackEndUtil.GetInt(entry, "rank", i + 1).ToString();
				m_aNames[i].text = PTBackEndUtil.GetString(entry, "displayName", string.Empty);
				// Scores get group separators from the current culture, e.g. 12345 -> "12,345" in
				// English.
				m_aScores[i].text = string.Format("{0:#,0}", PTBackEndUtil.GetInt(entry, "score", 0));
			}
			NGUITools.SetActive(m_aRanks[i].gameObject, bShow);
			NGUITools.SetActive(m_aNames[i].gameObject, bShow);
			NGUITools.SetActive(m_aScores[i].gameObject, bShow);
		}
	}
}
