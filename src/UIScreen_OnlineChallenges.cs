using UnityEngine;

public class UIScreen_OnlineChallenges : UIScreen
{
	public GameObject m_WeaponPanelParent;
	public UIScrollView m_ScrollView;
	public UIGrid m_UIGrid;

	public UILabel						m_PlayerNameLabel;
	public UIScreenButton				m_PlayerNameButton;

	public GameObject					m_AchievementsButton;
	public GameObject					m_LeaderboardsButton;
	public GameObject					m_GPButton;
	private bool						m_bGPLoggedIn;

	private static UIScreen_OnlineChallenges s_Instance = null;

	public UIScreen_OnlineChallenges()
	{
		s_Instance = this;
	}

	public void Start()
	{
		InitChallengeList();
		m_ScrollView.FocusOnItemX(0.0f);
	}

	public static UIScreen_OnlineChallenges GetInstance()
	{
		return s_Instance;
	}

	public override void Process( float fTimeStep )
	{
		UpdateGPlayLayout();
		RefreshLoggedInPlayerName();

		if (m_eState == EUIScreenState.Active)
		{	
			// in case a player is staring at the screen and a new message gets buffered
			PTBackEnd.GetRewards().ProcessRewards();
		}
	}

	public void ActivateScreen( string strScreen )
	{
		// prevent players from getting to online until there is a valid sync time. 
		// This is meant to catch edge cases.
		if (!PTBackEnd.IsSyncedTimeValid()) {
			m_ScreenManager.ActivateScreen( "ChallengeMap", EUIScreenActivate.Normal );	
		} else {
			m_ScreenManager.ActivateScreen( strScreen, EUIScreenActivate.Normal );
		}
	}


	public override void Enter()
	{	
		RefreshLoggedInPlayerName();
		UpdateGPlayLayout(true);
	}

	private void RefreshLoggedInPlayerName()
	{
		bool bIsLoggedIn = PTBackEnd.IsLoggedIn();
		if( m_PlayerNameButton.gameObject.activeSelf != bIsLoggedIn )
		{
			m_PlayerNameButton.gameObject.SetActive( bIsLoggedIn );
		}

		if( m_PlayerNameButton.gameObject.activeSelf )
		{
			// Update player name
			m_PlayerNameLabel.text = string.Format(Text.Get("STR_LOGGEDINAS"), PTBackEnd.GetUserDisplayName());
		}
	}

	public void RefreshPanels()
	{	
	}

	private void InitChallengeList()
	{
		UpdateGridSpacing();
		m_ScrollView.ResetPosition();
		m_UIGrid.Reposition(true);
		FrontEndScrollViewAnchor anchor = m_ScrollView.GetComponent<FrontEndScrollViewAnchor>();
		if ( anchor != null ) { 
			anchor.ForceRecalc();
		}
		m_ScrollView.ResetPosition();
	}

	private void UpdateGridSpacing()
	{
		if (m_uiRoot != null)
		{
			UIRoot root = m_uiRoot.GetComponent<UIRoot>();
			if (root != null)
			{
				int manualHeight = m_uiRoot.GetComponent<UIRoot>().manualHeight;
				if ( manualHeight > 640 )
				{
					m_UIGrid.cellWidth = 360.0f;
				}
				else
				{
					m_UIGrid.cellWidth = 330.0f;
				}
			}
		}
	}
	
	public override void ButtonPressed( string strButton )
	{
		if( (strButton == "Back") 
			|| (strButton == "HWBack") )
		{
			m_ScreenManager.ActivateScreen( "ChallengeMap", EUIScreenActivate.Normal );
		}
		else if (strButton == "GotoShop")
		{
			m_ScreenManager.ActivateScreen( "ShopSelect", EUIScreenActivate.Normal );
		}
		else if (strButton== "EnergyRefill")
		{
			// let the energy class handle operations relating to the energy refill
			Energy.DisplayRefillScreen();
		}
	}

	/////////////////////////////
	// Profile nav buttons
	/////////////////////////////
	// these are macros that call into the FrontEnd ButtonPressed method on the ChallengeMap instance which has all buttons available

	public void LeaderboardsButtonPressed()
	{			
		UIScreen_ChallengeMap.GetInstance().LeaderboardsButtonPressed();
	}

	public void AchievementsButtonPressed()
	{	
		UIScreen_ChallengeMap.GetInstance().AchievementsButtonPressed();
	}

	public void ProfileButtonPressed()
	{
		UIScreen_ChallengeMap.GetInstance().ProfileButtonPressed();
	}

	/////////////////////////////
	// Google Play methods
	/////////////////////////////

	private void GPlayButtonPressed()
	{
		if ( PTInternet.IsConnected() )
		{
			// tell the FrontEnd to return to this screen when GPlay has done its business. Dont unlock until it comes back.
			FrontEnd.s_ReturningFromThirdParty = true;		
			PlayGameServices.authenticate();
		}
	}

	private void UpdateGPlayLayout( bool bForce = false)
	{
		bool isGPSignedIn = PlayGameServices.isSignedIn();
		if( (m_bGPLoggedIn != isGPSignedIn) || bForce )
		{
			NGUITools.SetActive(m_GPButton, ( ! isGPSignedIn ));
			NGUITools.SetActive(m_AchievementsButton, isGPSignedIn);
			NGUITools.SetActive(m_LeaderboardsButton, isGPSignedIn);
			m_bGPLoggedIn = isGPSignedIn;
		}
	}

	private void UpdateGCLayout()
	{
		bool isGCLoggedIn = false; // we dont need this, there are buter activated buttons that will auth the user 
		UIScreenButton achieve = m_AchievementsButton.GetComponent<UIScreenButton>();
		UIScreenButton board = m_LeaderboardsButton.GetComponent<UIScreenButton>();
		if( achieve.isEnabled != isGCLoggedIn )
		{		
			achieve.isEnabled = isGCLoggedIn;
		}

		if( board.isEnabled != isGCLoggedIn )
		{		
			board.isEnabled = isGCLoggedIn;
		}
	}
}
