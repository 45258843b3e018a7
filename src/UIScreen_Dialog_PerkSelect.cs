using UnityEngine;
using System.Collections.Generic;

public class UIScreen_Dialog_PerkSelect : UIScreen
{
	const float k_fWideScreenYMargin = 0.2f; // this to keep consistent between iPad and other devices. 
	const float k_fNarrowScreenYMargin = 0.225f; // this to keep consistent between iPad and other devices. 
	const float k_fCenterPosForChallengeInfo = 0.575f; // centered
	public GameObject PerkItemTemplate;
	public UIGrid PerkGrid;
	public UIScrollView ScrollView;
	public UILabel SelectedPerkCount;
	public UILabel ChallengeName;
	public ChallengeGoalsDisplay ChallengeGoals;
	public GameObject ScrollViewPanel;
	public FrontEndAnchor ScrollViewAnchor;
	public FrontEndAnchor ChallengeInfoAnchor;
	public GameObject Button_LetsGo;
	public GameObject Button_OhNo;
	
	public ChallengeScorePanel ScorePanel;
	
	public GameObject GlobalChallengePanel;
	public UILabel GlobalChallengeDesc;
	public UILabel GlobalChallengeMulti;
	
	int m_iNumAvailable;
	int m_iEnergyCost;
	int m_iGoldCost;

	List<GameObject> m_PerkGridItems = new List<GameObject>();

	public override void Init()
	{
		// GetInstance returns null until Init has run.
		s_Instance = this;
		PerkItemTemplate.SetActive(false);
	}
	
	// ----------------------------------------------------------------------------------------------------------
	static UIScreen_Dialog_PerkSelect s_Instance = null;
	public static UIScreen_Dialog_PerkSelect GetInstance() {
		return s_Instance;
	}

	// ----------------------------------------------------------------------
	private bool m_bDisplayNotificationPopups = false;
	public override void Process(float fTimeStep)
	{
		if (m_eState == EUIScreenState.Active)
		{
			UpdateCoopChallengeInfo();
		}
		
		// as we enter this screen, we might call ActivateScreen() again if we have a coop milestone reward to claim as well
		// we don't want to display the notification popup until we are at the end of the process that activates this screen
		if(m_bDisplayNotificationPopups && m_eState == EUIScreenState.Active)
		{
			PTBackEnd.DisplayNotificationPopups();
			m_bDisplayNotificationPopups = false;
		}
	}

	// ----------------------------------------------------------------------------------------------------------
	public override void Enter()
	{
		// This is consumed in Process only once the screen is Active, so popups show once per
		// Enter.
		m_bDisplayNotificationPopups = true;
		
		GameDataPerks PerkData = GameData.GetInstance().GetPerkData();
		GameDataChallenge Challenge = GameData.GetInstance().GetCurrentChallenge();

		// populate the grid
		int iCount = 0;
		m_iNumAvailable = 0;

		// Disable perks for Daily Play
		if (!GameData.GetInstance().IsDailyPlay())
		{
			// Only EPerk values 0 to 6 are offered here.
			for (int e = 0; e < 7; e++)
			{
				EPerk ePerk = (EPerk)e;
				if (PerkData.GetPerk(ePerk).IsUnlocked())
				{
					// Each clone takes the template's parent, position and scale, so
					// PerkGrid.Reposition lays it out alongside the other clones.
					GameObject obj = Object.Instantiate(PerkItemTemplate) as GameObject;
					obj.transform.parent = PerkItemTemplate.transform.parent;
					obj.transform.localPosition = PerkItemTemplate.transform.localPosition;
					obj.transform.localScale = PerkItemTemplate.transform.localScale;
					obj.SetActive(true);
					
					m_PerkGridItems.Add(obj);
					
					PerkPanel panel = obj.GetComponent<PerkPanel>();
					panel.Init(ePerk);
					// Unlocked perks are always shown, but only allowed ones count as available.
					// That count caps the maximum shown in RefreshCount.
					if (PerkData.GetPerk(ePerk).IsAllowed())
					{
						m_iNumAvailable++;
					}

					iCount++;
				}
			}
		}

		ChallengeName.text = Challenge.GetName().ToUpper();
		ChallengeGoals.Display( Challenge, false );
		// This also covers Daily Play, where the perk loop is skipped entirely.
		if (iCount == 0)
		{
			// no perks to select, so hide the perks grid
			NGUITools.SetActive(ScrollViewPanel, false);

			// move challenge goals to middle
			ChallengeInfoAnchor.m_YAnchor = k_fCenterPosForChallengeInfo;
			ChallengeInfoAnchor.Recalc();
		}
		else
		{
			NGUITools.SetActive(ScrollViewPanel, true);
			// if we have more than one row then we need to compress the top
			
			// hack to make screen work on iPad and iPhone: is this iPad?
			bool bIsInLargerScreenHeight = false;
			if (m_uiRoot != null) {
				UIRoot uiRoot = m_uiRoot.GetComponent<UIRoot> ();
				if (uiRoot != null) {
					int uiRootHeight = m_uiRoot.GetComponent<UIRoot> ().manualHeight;
					// A UIRoot manualHeight above 640 selects the narrow margin and the lower
					// challenge info anchor.
					bIsInLargerScreenHeight = (uiRootHeight > 640);
				}
			}
			
			if (bIsInLargerScreenHeight) {
				ScrollViewAnchor.m_YAnchor = k_fNarrowScreenYMargin;
				ChallengeInfoAnchor.m_YAnchor = 0.775f;
			}
			else {
				ScrollViewAnchor.m_YAnchor = k_fWideScreenYMargin;
				ChallengeInfoAnchor.m_YAnchor = 0.8f;
			}
			ScrollViewAnchor.Recalc();
			ChallengeInfoAnchor.Recalc();
		}
		
		PerkGrid.Reposition(false);
		// The width is capped at six cells. With a cellWidth of 100 and 8 perks, the width is 600,
		// so the panel x becomes -300 + 50 = -250. This centres a six-cell row on the origin.
		float fGridWidth = PerkGrid.cellWidth * Mathf.Min(iCount, 6);
		SceneUtil.SetX(ScrollViewPanel, -(fGridWidth * 0.5f) + PerkGrid.cellWidth * 0.5f);

		
		RefreshCount();
		
		// update the old last high score
		ScorePanel.Setup(Challenge);

		// The panel is hidden first because UpdateCoopChallengeInfo refills the coop text only
		// when it turns the panel on.
		NGUITools.SetActive(GlobalChallengePanel, false);
		UpdateCoopChallengeInfo();

		//energy
		m_iEnergyCost = Challenge.GetEnergyCost();
		// The highlight is cleared to 0 when leaving through the shop or back buttons.
		PTGlobalInfoBar.GetInstance().SetHighlightedEnergy(m_iEnergyCost);

		// gold
		m_iGoldCost = Challenge.GetGoldCost();
	}

	// ----------------------------------------------------------------------------------------------------------
	// HACK: Coop challenge things happen outside this screen so we poll for updates
	
	void UpdateCoopChallengeInfo()
	{
		GameData pGameData = GameData.GetInstance();
		GameDataCoopChallenge pCoopChallenge = pGameData.GetCoopData();
		
		bool bIsCoopActive = false;
		if (pGameData.GetCurrentChallenge().IsPriorityMission())
		{
			bIsCoopActive = pCoopChallenge.IsChallengeActive(false);
			
			if (bIsCoopActive)
			{
				if (!GlobalChallengePanel.activeSelf)
				{
					GlobalChallengeDesc.text = pCoopChallenge.GetChallengeDescriptionString();
					GlobalChallengeMulti.text = string.Format("x{0}", pGameData.GetCurrentChallenge().GetPriorityMissionMultiplier());
					NGUITools.SetActive(GlobalChallengePanel, true);
					NGUITools.SetActive(ScorePanel.gameObject, false);
				}
			}
		}
		
		// The score panel is restored whenever coop is not active. This also covers the case where
		// it was hidden while the coop panel was already off.
		if (GlobalChallengePanel.activeSelf || !ScorePanel.gameObject.activeSelf) {
			if (!bIsCoopActive) 
			{
				NGUITools.SetActive(GlobalChallengePanel, false);
				NGUITools.SetActive (ScorePanel.gameObject, true);
			}
		}
	}
	
	// ----------------------------------------------------------------------------------------------------------
	public override void Exit()
	{
		// Enter appends clones without clearing the list, so this cleanup must run before the next
		// Enter.
		foreach (GameObject gridItem in m_PerkGridItems)
		{
			GameObject.Destroy(gridItem);
		}
		m_PerkGridItems.Clear();
	}
	
	public override void ButtonPressed( string strButton )
	{
		if (strButton == "GotoShop")
		{
			m_ScreenManager.ActivateScreen("ShopSelect", EUIScreenActivate.Normal);
			PTGlobalInfoBar.GetInstance().SetHighlightedEnergy(0); // turn off highlight
		}
		else if (strButton == "EnergyRefill")
		{
			Energy.DisplayRefillScreen();
		}
		else if (strButton == "HWBack" || strButton == "Back")
		{			
			PTGlobalInfoBar.GetInstance().SetHighlightedEnergy(0); // turn off highlight
			UIScreenManager.GetInstance().ActivateScreen(null, EUIScreenActivate.ExitUI);
			Gameplay.GetInstance().Exit();
		}
	}
	
	public void ContinueButtonPressed()
	{
		// use the gold
		if (m_iGoldCost > 0)
		{
			int iGold = GameData.GetInstance().GetPlayerData().GetCurrentCurrency(ECurrencyType.Gold);
			// Gold is clamped at zero rather than going negative.
			iGold = Mathf.Max(iGold - m_iGoldCost, 0);
			GameData.GetInstance().GetPlayerData().SetCurrentCurrency(ECurrencyType.Gold, iGold);
		}

		// use the energy
		if (m_iEnergyCost > 0)
		{
			PTGlobalInfoBar.GetInstance().AnimateEnergyUse(m_iEnergyCost);
			Energy energy = GameData.GetInstance().GetEnergy();
			bool bSuccess = energy.UseEnergy(m_iEnergyCost);
			DebugUtil.Assert(bSuccess, "Not enough energy. This shouldn't happen!");
		}
		
		// equip selected perks
		GameDataPerks PerkData = GameData.GetInstance().GetPerkData();
		PerkData.EquipSelected();
		
		// HACK: clean up to refresh properly, in case player went back
		Gameplay.GetInstance().GetHUD().CleanUpPerks();
		// The HUD perks are rebuilt after EquipSelected, so they reflect the final selection.
		Gameplay.GetInstance().GetHUD().InitPerks();
		
		// Mark daily play as played
		if (GameData.GetInstance().GetCurrentChallenge().GetGameMode() == EGameMode.EndlessChallenge) 
		{
			GameData.GetInstance().GetDailyData().OnChallengeStarted();
		}
		
		// activate coop challenge if it is the priority mission
		GameData.GetInstance().GetCoopData().OnChallengeStarted();
		
		// we are now exiting the UI
		m_ScreenManager.ActivateScreen(null, EUIScreenActivate.ExitUI);
		Gameplay.GetInstance().ResumeIntro();
	}

	// ----------------------------------------------------------------------
	public void Refresh()
	{
		foreach (GameObject gridItem in m_PerkGridItems)
		{
			PerkPanel pp = gridItem.GetComponent<PerkPanel>();
			if (pp != null)
			{
				pp.Refresh();
			}
		}
		RefreshCount();
		
	}

	// ----------------------------------------------------------------------
	private void RefreshCount()
	{
		if (m_PerkGridItems.Count > 0) 
		{
			GameDataPerks PerkData = GameData.GetInstance().GetPerkData();
			
			int iCount = PerkData.GetNumSelected();
			// For example, 3 selectable perks with only 2 allowed shows a maximum of 2.
			int iMax = Mathf.Min(PerkData.GetNumSelectable(), m_iNumAvailable); // don't show a count that is higher than available perks
			
			SelectedPerkCount.text = string.Format(Text.Get("STR_PERKSELECT_SELECTEDCOUNT"), iCount, iMax);
			NGUITools.SetActive(SelectedPerkCount.gameObject, true);
			
			// Let's Go appears only once the selection reaches the maximum. Otherwise, Oh No is
			// shown in its place.
			bool bShowRegularButton = iCount >= iMax;
			NGUITools.SetActive(Button_LetsGo, bShowRegularButton);
			NGUITools.SetActive(Button_OhNo, !bShowRegularButton);
		}
		else
		{
			NGUITools.SetActive(SelectedPerkCount.gameObject, false);
			NGUITools.SetActive(Button_OhNo, false);
			NGUITools.SetActive(Button_LetsGo, true);
		}
	}
}
