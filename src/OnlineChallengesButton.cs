using UnityEngine;

/// <summary>
/// Simple script that handles switching state on the online challenges button
/// </summary>
public class OnlineChallengesButton : MonoBehaviour
{
    public GameObject m_EntireButton;              ///< The gameobject of the entire thing
    public GameObject m_ButtonNormal;              ///< The gameobject of the normal state 
    public GameObject m_ButtonGreyed;              ///< The gameobject of the greyed out state 
	public GameObject m_ButtonHighlighted;		   ///< The gameobject of the highlighted stated for challenges available
    public GameObject m_Padlock;                   ///< The padlock icon to put over the button
    public GameObject m_ButtonNewVersionDialog;	 ///< The gameobject of the new version message available
    private GameDataDailyChallenge m_DailyData = null;      ///< Reference to the daily challenge stuff
    private bool m_bPlayNow = false;                        ///< Is there a new challenge available?
    private bool m_bLockedOut = false;                      ///< is the player locked out of online challenges?
    private bool m_bOnline = true;                          ///< are we in an online mode?
    private static int s_iModPointsLockOut = 1745;           ///< Mod point threshold used by the lockout check.
    /// <summary>
    /// Reads the initial state once. The lockout must be read before CheckWeaponMods, which only
    /// looks at mod points when the player is not already locked out.
    /// </summary>
    void Start()
    {
        m_DailyData = GameData.GetInstance().GetDailyData();
        m_bPlayNow = m_DailyData.IsChallengeAvailable();
        m_bOnline = PTBackEnd.IsLoggedIn();
        m_bLockedOut = GameDataPlayer.IsLockedOut(EPlayerLockouts.OnlineChallenges);
        m_bLockedOut = CheckWeaponMods();
        RefreshButtonState();
    }

    void Update()
    {
        //to cope with logging in on various screens, we need to check the login state every tick.
        bool bOnline = PTBackEnd.IsLoggedIn();
        // Captured before recomputing, so a change in lockout triggers a refresh as well as a
        // change in login.
        bool bWasLockedOut = m_bLockedOut;
        m_bLockedOut = GameDataPlayer.IsLockedOut(EPlayerLockouts.OnlineChallenges);
        m_bLockedOut = CheckWeaponMods();
        
        if (bOnline != m_bOnline || m_bLockedOut != bWasLockedOut)
        {
            // Stored before refreshing because RefreshButtonState reads m_bOnline.
            m_bOnline = bOnline;
            RefreshButtonState();
        }

        //same deal - we need to check on tick whether the button should still be green.
        if (m_DailyData != null)
        {
            // Unlike Start, this also requires a valid synced time before the button is
            // highlighted.
            bool bPlayNow = m_DailyData.IsChallengeAvailable() && PTBackEnd.IsSyncedTimeValid();
            if (bPlayNow != m_bPlayNow)
            {
                m_bPlayNow = bPlayNow;
                RefreshButtonState();
            }
        }

        // RefreshButtonState forces m_bLockedOut on for this status, but the recompute above can
        // clear it each tick, so refresh every tick while blocked.
        if(PTBackEnd.GetGameSparksActivationStatus() == PTBackEnd.GameSparksActivationStatus.Blocked_FromProgress)
        {
            RefreshButtonState();
        }
    }

    /// <summary>
    /// Precedence: the new-version notice first, then greyed when offline or locked out (padlock
    /// only when locked out), then highlighted when a challenge is available, otherwise normal.
    /// </summary>
    public void RefreshButtonState()
    {
        bool bSupported = PTBackEnd.IsSupported();
        bool bNewVersion = false;

        // An update block shows the button even where the back end is unsupported, so the
        // new-version notice is visible.
        if(PTBackEnd.GetGameSparksActivationStatus() == PTBackEnd.GameSparksActivationStatus.Blocked_FromUpdate)
        {
            bNewVersion = true;
            bSupported = true;
        }
        else if(PTBackEnd.GetGameSparksActivationStatus() == PTBackEnd.GameSparksActivationStatus.Blocked_FromProgress)
        {
            bSupported = true;
            m_bLockedOut = true;
        }

        NGUITools.SetActive(m_EntireButton, bSupported);
        if (bNewVersion)
        {
            NGUITools.SetActive(m_ButtonNewVersionDialog, true);
            NGUITools.SetActive(m_ButtonHighlighted, false);
            NGUITools.SetActive(m_ButtonNormal, false);
            NGUITools.SetActive(m_ButtonGreyed, false);
            NGUITools.SetActive(m_Padlock, false);
        }
        else if (!m_bOnline || m_bLockedOut)
        {
            NGUITools.SetActive(m_ButtonNewVersionDialog, false);
            NGUITools.SetActive(m_ButtonHighlighted, false);
            NGUITools.SetActive(m_ButtonNormal, false);
            NGUITools.SetActive(m_ButtonGreyed, true);
            NGUITools.SetActive(m_Padlock, m_bLockedOut);
        }
        else if (bSupported)
        {
            if (m_bPlayNow)
            {
                NGUITools.SetActive(m_ButtonNewVersionDialog, false);
				NGUITools.SetActive(m_ButtonHighlighted, true);
				NGUITools.SetActive(m_ButtonNormal, false);
                NGUITools.SetActive(m_ButtonGreyed, false);
                NGUITools.SetActive(m_Padlock, false);
            }
            else
            {
                NGUITools.SetActive(m_ButtonNewVersionDialog, false);
                NGUITools.SetActive(m_ButtonHighlighted, false);
                NGUITools.SetActive(m_ButtonNormal, true);
                NGUITools.SetActive(m_ButtonGreyed, false);
                NGUITools.SetActive(m_Padlock, false);
            }
        }
    }

    private bool CheckWeaponMods()
    {
        // Keeps an existing lockout. Otherwise it locks out only above s_iModPointsLockOut mod
        // points, e.g. 1746 locks out and 1745 does not.
        return (!m_bLockedOut) ? (GameData.GetInstance().GetPlayerData().GetCurrentCurrency(ECurrencyType.ModPoints) > s_iModPointsLockOut) : m_bLockedOut;
    }
}
