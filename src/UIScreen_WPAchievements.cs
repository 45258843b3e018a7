/*
 * Shows an achievements list: two fixed score rows, then one row per achievement, all cloned from
 * a hidden template into a grid. Start pre-allocates eight rows. PopulateAchievementsList grows
 * this pool as needed, fills rows 0 and 1 with total score and zombies killed, fills rows from
 * index 2 with achievements, hides surplus rows and repositions the grid and scroll view. Update
 * repopulates every frame until a pass finds at least one achievement, and Enter repopulates on
 * each entry. The constructor stores the instance in a static field for GetInstance.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIScreen_WPAchievements : UIScreen
{
	#region Objects
    public GameObject m_AchievementPanelParent;
    public GameObject m_AchievementPanelTemplate;
	public UIScrollView m_ScrollView;
	public UIGrid m_UIGrid;
	#endregion

	#region Members
	// Oooh, a hacky singltone!  Shouldn't we be using the UIScreenManager for this?
	 static private UIScreen_WPAchievements s_Instance = null;

    List<GameObject> m_AchievementPanelList = new List<GameObject>();

    private bool populated = false;
	#endregion

    #region MonoBehaviour Functions
    public UIScreen_WPAchievements()
	{
		// Set our instance of the singleton
		s_Instance = this;
	}

    public void Update()
    {
        // Very hacky, should find a better way to do this once everything is loaded  
        if (!populated)
        {
            PopulateAchievementsList();
        }
    }

	public void Start()
	{
        m_AchievementPanelTemplate.SetActive(false);
		// Eight rows are pre-allocated; PopulateAchievementsList adds more when needed.
		while (m_AchievementPanelList.Count < 8)
		{
			m_AchievementPanelList.Add(AllocAchievementPanel());
		}
	}

	public static UIScreen_WPAchievements GetInstance()
	{
		return s_Instance;
	}
	#endregion

	#region UIScreen_Base Implementation
	public override void Process(float fTimeStep)
	{
	}

	public override void Enter()
	{
		PopulateAchievementsList();
	}

    private void PopulateScores()
    {
        // Rows 0 and 1 are reserved for scores, which is why achievements start at index 2.
        GlobalWPAchievementPanel totalScorePanel = m_AchievementPanelList[0].GetComponent<GlobalWPAchievementPanel>();
        totalScorePanel.SetScore(Text.Get("STR_ACHI_TOTALSCORE"), GetTotalScore(), "TotalScore");
        NGUITools.SetActive(m_AchievementPanelList[0], true);

        GlobalWPAchievementPanel zombiesKilledPanel = m_AchievementPanelList[1].GetComponent<GlobalWPAchievementPanel>();
        zombiesKilledPanel.SetScore(Text.Get("STR_ACHI_ZOMBIESKILLED"), GetZombiesKilled(), "TotalZombiesKilled");
        NGUITools.SetActive(m_AchievementPanelList[1], true);
    }

    private void PopulateAchievementsList()
	{
        PopulateScores();

		List<Achievement> achievements = PTAchievements.GetInstance().GetAchievements();
        // Two extra rows cover the score rows; for example, 10 achievements need 12 rows, so four
        // are added to the eight from Start.
        while (m_AchievementPanelList.Count < achievements.Count + 2)
        {
			m_AchievementPanelList.Add(AllocAchievementPanel());
		}
		
		for (int i = 2; i < achievements.Count + 2; i++)
		{
			GlobalWPAchievementPanel panel = m_AchievementPanelList[i].GetComponent<GlobalWPAchievementPanel>();
			panel.SetAchievement(achievements[i-2]);
			NGUITools.SetActive(m_AchievementPanelList[i], true);
		}
		
		// Hides leftover pooled rows; with 3 achievements, rows 5 to 7 are hidden.
		for (int i = achievements.Count + 2; i < m_AchievementPanelList.Count; i++)
		{
			NGUITools.SetActive(m_AchievementPanelList[i], false);
		}

		m_ScrollView.ResetPosition();
        m_UIGrid.Reposition(true);

		FrontEndScrollViewAnchor anchor = m_ScrollView.GetComponent<FrontEndScrollViewAnchor>();
		if ( anchor != null) 
		{
			anchor.ForceRecalc();
		}
		
		// The position is reset again after the anchor recalculation, which may change the scroll
		// view's layout.
		m_ScrollView.ResetPosition();

        // An empty list leaves populated false, so Update tries again next frame.
        populated = achievements.Count > 0;

	}
	GameObject AllocAchievementPanel()
	{
        // New rows copy the template's inactive state, so they stay hidden until they are filled.
        GameObject newGO = Instantiate(m_AchievementPanelTemplate) as GameObject;
        newGO.transform.parent = m_AchievementPanelParent.transform;
        newGO.transform.localPosition = Vector3.zero;
        newGO.transform.localScale = Vector3.one;
        newGO.transform.localRotation = Quaternion.identity;
		return newGO;
	}

   	public override void ButtonPressed(string strButton)
	{
		if (strButton.Equals("Back") || strButton.Equals("HWBack"))
		{
            // Back always goes to the challenge map rather than to the previous screen.
            m_ScreenManager.ActivateScreen("ChallengeMap", EUIScreenActivate.Normal);
		}
		else if (strButton.Equals("GotoShop") == true)
		{
			m_ScreenManager.ActivateScreen("ShopSelect", EUIScreenActivate.Normal);
		}
        else if (strButton == "EnergyRefill")
        {
            Energy.DisplayRefillScreen();
        }

	}

    public void ContinueButtonPressed()
    {
        ButtonPressed("Back");
    }

    #endregion

    #region Helpers
    private string GetTotalScore() {
        return GameData.GetInstance().GetPlayerData().GetCurrentScore().ToString();
    }

    private string GetZombiesKilled() {
        return GameData.GetInstance().GetPlayerData().GetZombiesKilled().ToString();
    }
    #endregion

}
