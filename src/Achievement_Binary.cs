/*
 * Achievement unlocked by a single call: Unlock sets the flag once, tries the Google Play report,
 * and then notifies PTAchievements.
 */
using UnityEngine;

/// <summary>
/// An achievement that is unlocked by one event (Unlock()).
/// </summary>
public class Achievement_Binary : Achievement
{
	public Achievement_Binary(string strGameID, string strName, string strDescription, string strUnlockText, int iValue, bool bVisible)
		: base(strGameID, strName, strDescription, strUnlockText, iValue, bVisible, Dialog_Achievement.Style.Achievement, 3f, null)
	{
	}

	public void Unlock()
	{
		if (m_bUnlocked)
		{
			return;
		}
		m_bUnlocked = true;
		Debug.Log("Achievement unlocked: " + m_strGameID);

		// A false result (offline or not signed in) raises the pending flag on PTAchievements.
		if (!ReportUnlockOnline())
		{
			PTAchievements.GetInstance().m_bPendingOnlineNotifications = true;
		}
		PTAchievements.GetInstance().OnAchievementUnlocked(this);
	}
}
