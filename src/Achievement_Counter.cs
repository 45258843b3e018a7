/*
 * Tracks a count toward a target and unlocks the achievement once the count reaches it, or falls
 * to it or below when the target is negative. Increment adds to the count, reports the step online
 * when connected and signed in, and then rechecks the unlock. The count is saved alongside the
 * base state, under the base key with ".int" appended.
 */
using UnityEngine;

public class Achievement_Counter : Achievement
{
    private int m_iCountTarget;
    private int m_iCounter;

    
    public Achievement_Counter(string strGameID, string strName, string strDescription, string strUnlockText, int iValue, bool bVisible, int iCountTarget, int iCount=0)
        : base(strGameID, strName, strDescription, strUnlockText, iValue, bVisible, Dialog_Achievement.Style.Achievement, 3f, null)
    {
        m_iCountTarget = iCountTarget;

        m_iCounter = iCount;
        // Checking here lets a starting count that already meets the target unlock at once.
        CheckCount();
    }


    public override void Reset()
    {
        base.Reset();

        m_iCounter = 0;
    }


    public override bool IsIncremental()
    {
        return true;
    }


    public void Increment(int iIncrement=1)
    {
        m_iCounter += iIncrement;

        ReportIncrementalAchievementOnline(iIncrement);

        CheckCount();
    }


    private void ReportIncrementalAchievementOnline(int iIncrement=1)
    {
        if (PTInternet.IsConnected() == true
        &&  PTGPGServicesManager.GetInstance().IsAuthenticated() == true)
        {
            string strAchievementID = string.Empty;
            if (s_AchievementMapping.TryGetValue(m_strGameID, out strAchievementID) == true)
            {
                Debug.Log("Achievement.IncrementAchievement() - achievementID " + strAchievementID + " " + PercentComplete() + "%");

                PlayGameServices.incrementAchievement(strAchievementID, iIncrement);
            }
            else
            {
                Debug.LogError("Achievement.IncrementAchievement() - could not find achievementID for " + m_strName);
            }
        }
        else
        {
            // Only this flag is set offline; the increment amount itself is not kept here.
            PTAchievements.GetInstance().m_bPendingOnlineNotifications = true;
        }        
    }


    private bool IsCountFulfilled()
    {
        // A target of -5 is met at a count of -5 or lower; a target of 0 is met by any count of 0
        // or more.
        return (m_iCountTarget >= 0 && m_iCounter >= m_iCountTarget)
            || (m_iCountTarget < 0 && m_iCounter <= m_iCountTarget);
    }


    private void CheckCount()
    {
        if (IsCountFulfilled() == true)
        {
            m_bUnlocked = true;
        }
    }


    public override void Save()
    {
        base.Save();

        GameData.SaveInt(GetSaveLoadKey() + ".int", m_iCounter);
    }


    public override void Load()
    {
        base.Load();

        // A missing saved value restores the count as 0.
        m_iCounter = GameData.LoadInt(GetSaveLoadKey() + ".int", 0);
    }


    public override float PercentComplete()
    {
        if (m_bUnlocked == true)
        {
            return 100f;
        }

        // For example, a count of 3 toward 12 gives 25, and -2 toward -5 gives 40; a count on the
        // wrong side of zero gives a negative result, which the clamp raises to 0.
        float fPercentComplete = ((float)m_iCounter / (float)m_iCountTarget) * 100f;

        return Mathf.Max(0f, fPercentComplete);
    }
}
