using UnityEngine;
using System;
using System.Collections.Generic;

public class UIScreen_WeaponDetails : UIScreen {
	public UILabel m_WeaponName;
	public UILabel m_UpgradeDesc;
	
	public GameObject m_BuyUpgradeBox;
	public GameObject m_BuyModBox;
	public GameObject m_DeliverUpgradeBox;
	public GameObject[] m_LinkLines;
	public FrontEndUpgradeButton[] m_UpgradeButtons;
	public FrontEndWeaponModsButton m_ModsButton;
	public GameObject m_UpgradeSelectBox;
	
	public GameObject m_ConfirmWeaponPurchseBox;
	public UILabel m_ConfirmWeaponPurchaseTitle;
	public UILabel m_ConfirmWeaponPurchaseText;
	
		
	public FrontEndWeaponStat m_StatDmg;
	public FrontEndWeaponStat m_StatClip;
	public FrontEndWeaponStat m_StatRange;
	public FrontEndWeaponStat m_StatZoom;
	public FrontEndWeaponStat m_StatReload;
	
	public FrontEndWeaponMod[] m_aModStats;
	
	public UITweener m_StatPanelTweener;
	
	public GameObject m_CurrencyButton1;
	public GameObject m_CurrencyButton2;
	public GameObject m_CurrencyButtonSingle;
	public GameObject m_CurrencyButtonDeliver;
	public UICurrencyValue m_Currency1;
	public UICurrencyValue m_Currency2;
	public UICurrencyValue m_CurrencySingle;
	public UICurrencyValue m_CurrencyDeliver;
	
	public UICurrencyValue m_CurrencyMod;
	public UICurrencyValue m_CurrencyModCoins;
	public UILabel m_ModDescription;
	
	
	public GameObject m_PreviewPanel;
	public GameObject m_PreviewOptions;
	public UILabel m_PreviewDescription;
	public UILabel m_PreviewDescriptionExtraPerk;
	
	public UILabel m_PreviewAvailableText;
	public GameObject m_PreviewAvailablePanel;
	
	public UILabel m_PreviewUnavailableText;
	public GameObject m_PreviewUnavailablePanel;
	
	public GameObject[] m_aPreviewPanelTweeners;
	
	public UISprite m_BaseModelButtonSprite;
	public UISprite m_FullyUpgradedButtonSprite;

	public GameObject m_MissonReqMainPanel;
	public GameObject m_BackToMissionPanel;
	public GameObject m_MissionReqPanel;
	
	public UILabel m_RequiredStatLabel;
	public UILabel m_RequiredStatValue;
	public UISprite m_RequiredStatSprite;
	public UILabel m_RequiredStatTitle;

	private EWeaponDetailsView m_eView = EWeaponDetailsView.NoSelection;
	private GameDataStoreWeaponItem m_Weapon;
	private GameDataStoreUpgradeItem m_SelectedUpgrade;
	private FrontEndWeaponMod m_SelectedMod;
	private bool m_bFirstLinkLineUpdate = true;
	private ECurrencyType m_eCurrentCurrency;
	private ECurrencyType m_ePreviewCurrency = ECurrencyType.Cash;
	
	public FrontEndWeaponRenderToTexture m_WeaponRTT;
	private FrontEndWeaponModel m_WeaponModel;
	private int m_iInitialiseFrameCount = 0;
	private EWeaponPreviewState m_ePreviewState;
	
	private bool m_bNastyPreviewToBuyTransition = false;
	
	private GameDataWeaponRequirement m_Requirement;
	
	private static UIScreen_WeaponDetails s_Instance = null;

	public UIScreen_WeaponDetails()
	{
		// The static instance is whichever object was constructed last.
		s_Instance = this;
	}
	
	//Set up 3D model stuff up in Awake so we don't get an extra frame snap
	public void Awake()
	{
		// Kept off until Enter has loaded and aligned the model.
		m_WeaponRTT.gameObject.SetActive(false);
	}
	
	public static UIScreen_WeaponDetails GetInstance()
	{
		return s_Instance;
	}


	//Set the details of which weapon is being looked at
	public void SetWeapon( GameDataStoreWeaponItem weapon, EWeaponDetailsView eView = EWeaponDetailsView.NoSelection, GameDataWeaponRequirement req = null)
	{
		if( eView == EWeaponDetailsView.NoSelection && weapon.IsFullyUpgraded() )
		{
			eView = EWeaponDetailsView.WeaponMod;
		}

		m_Weapon = weapon;
		m_eView = eView;
		m_Requirement = req;
	}

	//Get the weapon we are using
	public GameDataStoreWeaponItem GetSelectedWeapon()
	{
		return m_Weapon;
	}

	/// <summary>
	/// Sets up the confirm purchase view. The stored currency is what BuyWeaponPressed later pays
	/// with. From the preview screen the caller must refresh and fade in itself, because the screen
	/// is already active.
	/// </summary>
	public void DoConfirmWeaponPurchase( GameDataStoreWeaponItem weapon, ECurrencyType eCurr, string strTitle, string strContent, bool bFromPreviewScreen = false )
	{
		m_Weapon = weapon;
		m_ConfirmWeaponPurchaseTitle.text = strTitle;
		m_ConfirmWeaponPurchaseText.text = strContent;
		m_eView = EWeaponDetailsView.ConfirmWeaponPurchase;
		
		m_eCurrentCurrency = eCurr;
		
		if( bFromPreviewScreen == false )
		{
			UIScreenManager.GetInstance().ActivateScreen("WeaponDetails", EUIScreenActivate.Normal);
		}
	}
	
	/// <summary>
	/// Opens the screen in preview view, showing either the base model or the fully upgraded model.
	/// </summary>
	public void DoPreviewWeapon( GameDataStoreWeaponItem weapon, bool bShowFullUpgrades = false )
	{
		m_Weapon = weapon;
		m_eView = EWeaponDetailsView.PreviewWeapon;
		m_ePreviewState = bShowFullUpgrades ? EWeaponPreviewState.ShowUpgrades : EWeaponPreviewState.Normal;
		UIScreenManager.GetInstance().ActivateScreen("WeaponDetails", EUIScreenActivate.Normal);
	}
	
	//Every frame
	public override void Process( float fTimeStep )
	{
		m_iInitialiseFrameCount++;
		// DelayFadeIn returns true, so the screen manager never fades this screen in. This is the
		// fade-in, on the fourth Process call after Enter resets the counter. The equality test
		// makes it fire only once per entry.
		if( m_iInitialiseFrameCount == 4 )
		{
			FadeIn();
		}			

		//Got to wait a tick after fading in before we calculate the line positions
		//because there's no WidgetContainer and that calc depends on the right anchoring
		if( IsFading() == false && m_bFirstLinkLineUpdate == true )
		{
			m_bFirstLinkLineUpdate = false;
			UpdateLinkLines();
		}
		
		UpdateNastyPreviewToBuyTransition();
		
		PTAchievements.GetInstance().UpdateWeaponUpgradeAchievements();	//this takes care of the weapon upgrade x2 and upgrade x3 achievements for when a weapon is fully upgraded

		//if the player has bought an upgrade that needs delivery, update the instant delivery button
		if( m_DeliverUpgradeBox.activeInHierarchy )
		{
			// Refreshed every frame while visible, so the instant delivery price follows the
			// upgrade's current state.
			RefreshDeliverBox();
		}
	}
	
	//Return true if you don't want the screen manager to fade this screen in,
	//because instead you triggered a fade elsewhere and will manually call
	//FadeIn() when you need to.
	public override bool DelayFadeIn()
	{
		return true;
	}

	//We are entering the screen
	public override void Enter()
	{
		m_iInitialiseFrameCount = 0;
		m_bFirstLinkLineUpdate = true;

		//Set up 3D model stuff
		m_WeaponModel = WeaponManager.GetInstance().LoadAndInitFrontEndWeapon( m_Weapon );
		if( m_WeaponModel != null )
		{
			m_WeaponModel.SetActive( m_WeaponRTT.GetWeaponPivotNode() );
			m_WeaponModel.GetRootNode().transform.localPosition = Vector3.zero;

			if( m_eView == EWeaponDetailsView.ConfirmWeaponPurchase ||
			    m_eView == EWeaponDetailsView.PreviewWeapon )
			{
				// Confirm and preview always start from the base model, whatever upgrades the
				// player owns.
				m_WeaponModel.GetGunModel().ApplyUpgradeLevels(0,0,0);
			}

			m_WeaponRTT.Align3DWeaponAndCamera(m_WeaponModel);
		}
		
		m_SelectedUpgrade = null;
		m_SelectedMod = null;
		m_WeaponRTT.gameObject.SetActive(true);

		List<WeaponModStat> stats = m_Weapon.GetModStats();
		// Exactly four mod slots. m_aModStats must have at least four entries, stats past the
		// fourth are not shown, and unused slots get null.
		for( int i=0; i<4; ++i )
		{
			if( i < stats.Count )
			{
				m_aModStats[i].Init(stats[i]);
			}
			else
			{
				m_aModStats[i].Init(null);
			}
		}

		RefreshLayout();

		if (m_eView == EWeaponDetailsView.WeaponMod)
		{
			// RefreshLayout has already played the stat panel tween. The tween is then disabled,
			// so it stays where Reset leaves it until the next Play call from a tab refresh.
			m_StatPanelTweener.PlayReverse();
			m_StatPanelTweener.Reset();
			m_StatPanelTweener.enabled = false;  //Unity bug: calling reset makes it do a frame of weirdness. Just disable it
		}
		else
		{
			m_StatPanelTweener.PlayForward();
			m_StatPanelTweener.Reset();
			m_StatPanelTweener.enabled = false;  //Unity bug: calling reset makes it do a frame of weirdness. Just disable it
		}
	}
	
	//We are exiting the screen
	public override void Exit()
	{
		if( m_WeaponModel != null )
		{
			m_WeaponModel.SetInactive();
			m_WeaponModel = null;
		}

		m_WeaponRTT.gameObject.SetActive(false);
	}
	
	//Adjust layout
	public void RefreshLayout()
	{
		if( m_eView == EWeaponDetailsView.ConfirmWeaponPurchase )
		{
			NGUITools.SetActive( m_UpgradeSelectBox, false );
			NGUITools.SetActive( m_DeliverUpgradeBox, false);
			NGUITools.SetActive( m_BuyUpgradeBox, false );
			NGUITools.SetActive( m_ConfirmWeaponPurchseBox, true );
			NGUITools.SetActive( m_PreviewPanel, false );
			NGUITools.SetActive( m_PreviewOptions, false );
			NGUITools.SetActive( m_MissonReqMainPanel, false );
			NGUITools.SetActive( m_BuyModBox, false );
			UpdateWeaponPreviewState();
			
			m_WeaponName.text = m_Weapon.GetName().ToUpper();
		}
		else if( m_eView == EWeaponDetailsView.PreviewWeapon )
		{
			NGUITools.SetActive( m_UpgradeSelectBox, false );
			NGUITools.SetActive( m_DeliverUpgradeBox, false );
			NGUITools.SetActive( m_BuyUpgradeBox, false );
			NGUITools.SetActive( m_ConfirmWeaponPurchseBox, false );
			NGUITools.SetActive( m_PreviewPanel, true );
			NGUITools.SetActive( m_PreviewOptions, true );
			NGUITools.SetActive (m_BackToMissionPanel, false );
			NGUITools.SetActive( m_MissonReqMainPanel, false );
			NGUITools.SetActive( m_BuyModBox, false );

			if( m_Weapon.UnlocksPerkSlot() )
			{
				NGUITools.SetActive( m_PreviewDescription.gameObject, false );
				NGUITools.SetActive( m_PreviewDescriptionExtraPerk.gameObject, true );
				m_PreviewDescriptionExtraPerk.text = m_Weapon.GetStoreDescription();
			}
			else
			{
				NGUITools.SetActive( m_PreviewDescription.gameObject, true );
				NGUITools.SetActive( m_PreviewDescriptionExtraPerk.gameObject, false );
				m_PreviewDescription.text = m_Weapon.GetStoreDescription();
			}


			// Cash wins whenever it has a price, and Gold is used only when Cash is 0. For
			// example, Gold 50 and Cash 1000 gives Cash at 1000. With both at 0, the result is
			// Cash at 0.
			ECurrencyType eCurrToUse = ECurrencyType.Cash;

			//We want this weapon
			if( m_Weapon.GetStorePrice( ECurrencyType.Gold ) > 0 )
			{
				eCurrToUse = ECurrencyType.Gold;
			}

			if( m_Weapon.GetStorePrice( ECurrencyType.Cash ) > 0 )
			{
				eCurrToUse = ECurrencyType.Cash;
			}

			int iPriceToUse = m_Weapon.GetStorePrice( eCurrToUse );

			// PreviewBuyButtonPressed and the purchase confirmation read this, so it must be set
			// before the preview buy button can be used.
			m_ePreviewCurrency = eCurrToUse;

			if( m_Weapon.IsLevelLocked() )
			{
				string strAvail = string.Format( Text.Get("STR_WEAPONUI_AVAILABLEATRANK"), Text.Currency(iPriceToUse, eCurrToUse, true), m_Weapon.GetLockedUntilLevel() );

				m_PreviewUnavailableText.text = strAvail;
				NGUITools.SetActive( m_PreviewUnavailablePanel, true );
				NGUITools.SetActive( m_PreviewAvailablePanel, false );
			}
			else if( m_Weapon.IsChallengeLocked() )
			{
				string strAvail = string.Format( Text.Get("STR_WEAPONUI_AVAILABLEATCHALLENGE"), m_Weapon.GetLockedUntilChallenge().GetName().ToUpper() );

				m_PreviewUnavailableText.text = strAvail;
				NGUITools.SetActive( m_PreviewUnavailablePanel, true );
				NGUITools.SetActive( m_PreviewAvailablePanel, false );
			}
			else
			{

				string strAvail = string.Format( Text.Get("STR_WEAPONUI_AVAILABLENOWFOR"), Text.Currency(iPriceToUse, eCurrToUse, true) );
				
				m_PreviewAvailableText.text = strAvail;
				NGUITools.SetActive( m_PreviewUnavailablePanel, false );
				NGUITools.SetActive( m_PreviewAvailablePanel, true );
			}
			
			UpdateWeaponPreviewState();
			
			m_WeaponName.text = m_Weapon.GetName().ToUpper();
		}
		else if( m_eView == EWeaponDetailsView.WeaponMod )
		{
			RefreshLayout_ModsTab();
		}
		else
		{
			RefreshLayout_UpgradeTab();
		}
	}
	
	//Adjust layout, mods tab is selected
	public void RefreshLayout_ModsTab()
	{
		NGUITools.SetActive( m_UpgradeSelectBox, true ); //must always show
		NGUITools.SetActive( m_ConfirmWeaponPurchseBox, false );
		NGUITools.SetActive( m_PreviewPanel, false );
		NGUITools.SetActive( m_PreviewOptions, false );
		NGUITools.SetActive( m_DeliverUpgradeBox, false );
		NGUITools.SetActive( m_BuyUpgradeBox, false );
		NGUITools.SetActive(m_BackToMissionPanel, false);
		NGUITools.SetActive( m_MissonReqMainPanel, false );


		m_StatPanelTweener.PlayForward();
		
		// The mods tab never has an upgrade selected, so the model and stats show owned levels
		// only.
		m_SelectedUpgrade = null;
		RefreshUpgradeButtons();
		RefreshStats();
		m_ModsButton.Refresh(true);
		
		RefreshWeaponModelUpgrades();
		UpdateLinkLines();

		if( m_SelectedMod != null )
		{
			m_UpgradeDesc.text = m_SelectedMod.GetInfoString();
		}
		else
		{
			m_UpgradeDesc.text = Text.Get("STR_WEAPONUPGRADE_MODSDESC");
		}

		m_WeaponName.text = m_Weapon.GetName().ToUpper();

		//make sure no mods are highlighted
		foreach( FrontEndWeaponMod mod in m_aModStats )
		{
			mod.Refresh(false);
		}

		RefreshModBuyBox();
	}

	//Set up the upgrade buttons
	private void RefreshUpgradeButtons()
	{
		m_UpgradeButtons[0].SetUpgrade( m_Weapon.GetUpgrade("Body") );
		m_UpgradeButtons[1].SetUpgrade( m_Weapon.GetUpgrade("Clip") );
		m_UpgradeButtons[2].SetUpgrade( m_Weapon.GetUpgrade("Sights") );
		
		if( m_eView == EWeaponDetailsView.Magazine )
		{
			m_SelectedUpgrade = m_UpgradeButtons[0].GetUpgrade();
		}
		if( m_eView == EWeaponDetailsView.ClipUpgrade )
		{
			m_SelectedUpgrade = m_UpgradeButtons[1].GetUpgrade();
		}
		if( m_eView == EWeaponDetailsView.SightsUpgrade )
		{
			m_SelectedUpgrade = m_UpgradeButtons[2].GetUpgrade();
		}
		m_UpgradeButtons[0].Refresh();
		m_UpgradeButtons[1].Refresh();
		m_UpgradeButtons[2].Refresh();
	}
	
	//Adjust layout, upgrade tab is selected
	public void RefreshLayout_UpgradeTab()
	{
		NGUITools.SetActive( m_UpgradeSelectBox, true ); //must always show
		NGUITools.SetActive( m_ConfirmWeaponPurchseBox, false );
		NGUITools.SetActive( m_PreviewPanel, false );
		NGUITools.SetActive( m_PreviewOptions, false );
		NGUITools.SetActive( m_BuyModBox, false );
		
		m_StatPanelTweener.PlayReverse();

		//Upgrades
		RefreshUpgradeButtons();
		m_ModsButton.Refresh(false);
		// Passing null always leaves no mod selected, whatever was selected before.
		SelectWeaponMod(null);
		
		//If the selected upgrade is fully upgrade, deselect it
		if( m_SelectedUpgrade != null && m_SelectedUpgrade.GetCurrentLevel() >= m_SelectedUpgrade.GetNumLevels() )
		{
			m_SelectedUpgrade = null;
			m_eView = EWeaponDetailsView.NoSelection;
		}

		//no selection
		if( m_eView == EWeaponDetailsView.NoSelection )
		{
			if( m_Weapon != null ) //force the upgrade stats to recalc, stops the stat bar hanging briefly while going back from full screen purchase when a weapon is full upgraded
			{
				m_Weapon.CalcUpgradedStats();
			}

			//Mission requirement panel
			bool bHasRequirement = m_Requirement != null;
			if( bHasRequirement )
			{
				m_RequiredStatLabel.text = m_Requirement.GetStatName();
				m_RequiredStatValue.text = m_Requirement.GetStatValueString();
				m_RequiredStatSprite.spriteName = m_Requirement.GetStatIcon();

				if( m_Requirement.IsRequired() == true )
				{
					m_RequiredStatTitle.text = Text.Get("STR_WEAPONUI_MISSIONREQUIREMENT");
				}
				else
				{
					m_RequiredStatTitle.text = Text.Get("STR_WEAPONUI_MISSIONRECOMMENDATION");
				}
			}

			// The requirement panel shows only with no upgrade selected. Inside it, the
			// back-to-mission and requirement panels are mutually exclusive.
			NGUITools.SetActive( m_MissonReqMainPanel, bHasRequirement );

			//display needed messages in mission requirement panel if there is one, nothing otherwise
			if( bHasRequirement )
			{
				//check if requirement is passed
				if( m_Requirement.Check() )
				{
					NGUITools.SetActive( m_BackToMissionPanel, true );
					NGUITools.SetActive( m_MissionReqPanel, false );
				}
				else
				{
					NGUITools.SetActive( m_MissionReqPanel, true );
					NGUITools.SetActive( m_BackToMissionPanel, false );
				}
			}
		}
		else
		{
			NGUITools.SetActive( m_MissonReqMainPanel, false );
		}
		
		
		
		//Buy upgrade box
		bool bShowBuyUpgradeBox = m_eView != EWeaponDetailsView.NoSelection &&
									m_eView != EWeaponDetailsView.ConfirmWeaponPurchase;
		
		bool bShowDeliverBox = false;

		// The buy box and the deliver box are never shown together. An upgrade awaiting delivery
		// shows only the deliver box.
		if( m_SelectedUpgrade != null && m_SelectedUpgrade.IsAwaitingDelivery() )
		{
			bShowBuyUpgradeBox = false;
			bShowDeliverBox = true;
		}

		NGUITools.SetActive( m_DeliverUpgradeBox, bShowDeliverBox );
		if( bShowDeliverBox )
		{
			RefreshDeliverBox();
		}

		NGUITools.SetActive( m_BuyUpgradeBox, bShowBuyUpgradeBox );
		if( bShowBuyUpgradeBox )
		{
			RefreshBuyBox();
		}
		
		//Link lines from buttons to box
		UpdateLinkLines();

		//description	
		bool bAnyUpgradeLeft = false;
		// Slots with no upgrade count as finished. With all three null or maxed, the fully
		// upgraded text wins even if an upgrade is selected.
		for( int i=0; i<3; ++i )
		{
			GameDataStoreUpgradeItem upgrade = m_UpgradeButtons[i].GetUpgrade();
			if( upgrade != null && upgrade.GetCurrentLevel() < upgrade.GetNumLevels() )
			{
				bAnyUpgradeLeft = true;
			}
		}

		if( !bAnyUpgradeLeft )
		{
			m_UpgradeDesc.text = Text.Get("STR_WEAPONUPGRADE_FULLYUPGRADED");
		}
		else if( m_SelectedUpgrade != null )
		{
			m_UpgradeDesc.text = m_SelectedUpgrade.GetStoreDescription();
		}
		else
		{
			m_UpgradeDesc.text = Text.Get("STR_WEAPONUPGRADE_SELECTUPGRADETYPE");
		}
		
		//Weapon model
		RefreshWeaponModelUpgrades();

		//Weapon name
		m_WeaponName.text = m_Weapon.GetName().ToUpper();

		//Stats
		RefreshStats();
	}

	//put the model of the weapons upgrades into the state we will display
	//in the UI
	private void RefreshWeaponModelUpgrades()
	{
		if( m_WeaponModel != null )
		{
			GunModel gunModel = m_WeaponModel.GetGunModel();
			
			if( gunModel != null )
			{
				GameDataStoreUpgradeItem upgBody = m_UpgradeButtons[0].GetUpgrade();
				GameDataStoreUpgradeItem upgClip = m_UpgradeButtons[1].GetUpgrade();
				GameDataStoreUpgradeItem upgSights = m_UpgradeButtons[2].GetUpgrade();
				
				int iBodyLevel = upgBody != null ? upgBody.GetCurrentLevel() : 0;
				int iClipLevel = upgClip != null ? upgClip.GetCurrentLevel() : 0;
				int iSightsLevel = upgSights != null ? upgSights.GetCurrentLevel() : 0;

				//because we don't want to show the upgrade apply and then be
				//taken away again until you confirm it
				//we can ask the gun model to show that upgrade level after the
				//current one
				if( m_SelectedUpgrade == upgBody )
				{
					iBodyLevel++;
				}
				if( m_SelectedUpgrade == upgClip )
				{
					iClipLevel++;
				}
				if( m_SelectedUpgrade == upgSights )
				{
					iSightsLevel++;
				}
			
				gunModel.ApplyUpgradeLevels( iBodyLevel, iClipLevel, iSightsLevel );
				
				//Recentre
				m_WeaponRTT.Align3DWeaponAndCamera(m_WeaponModel);
			}
		}
	}
	
	private void UpdateWeaponPreviewState()
	{
		bool bShowUpgradeLevels = m_ePreviewState == EWeaponPreviewState.ShowUpgrades;
		
		GameDataStoreUpgradeItem upgBody = m_Weapon.GetUpgrade("Body");
		GameDataStoreUpgradeItem upgClip = m_Weapon.GetUpgrade("Clip");
		GameDataStoreUpgradeItem upgSights = m_Weapon.GetUpgrade("Sights");

		// ShowUpgrades draws each part at its level count, the top level. Normal draws every part
		// at 0. A missing part is always 0.
		int iBodyLevel = upgBody != null ? (bShowUpgradeLevels ? upgBody.GetNumLevels() : 0) : 0;
		int iClipLevel = upgClip != null ? (bShowUpgradeLevels ?upgClip.GetNumLevels() : 0) : 0;
		int iSightsLevel = upgSights != null ? (bShowUpgradeLevels ?upgSights.GetNumLevels() : 0) : 0;

		if( m_WeaponModel != null )
		{
			GunModel gunModel = m_WeaponModel.GetGunModel();
			
			if( gunModel != null )
			{
				gunModel.ApplyUpgradeLevels( iBodyLevel, iClipLevel, iSightsLevel );
				
				//Recentre
				m_WeaponRTT.Align3DWeaponAndCamera(m_WeaponModel);
			}
		}

		RefreshStats();

		if( m_ePreviewState == EWeaponPreviewState.ShowUpgrades )
		{
			// The sprite swap marks which of the two preview toggles is active.
			m_BaseModelButtonSprite.spriteName = "PurpleCurrencyButton";
			m_FullyUpgradedButtonSprite.spriteName = "PurpleSelectedButton";
		}
		else
		{
			m_BaseModelButtonSprite.spriteName = "PurpleSelectedButton";
			m_FullyUpgradedButtonSprite.spriteName = "PurpleCurrencyButton";
		}
	}
	
	//show the link line for the current view
	private void UpdateLinkLines()
	{
		for( int i=0; i<4; ++i )
		{
			// Only views whose integer value is 0 to 3 light a line; any other view hides all
			// four. m_LinkLines must hold at least four entries.
			NGUITools.SetActive( m_LinkLines[i], (int)m_eView == i );
		}
	}

	//adjust buy box for upgrade details
	public void RefreshBuyBox()
	{
		// Cash is added before Gold, so with both available button 1 is Cash and button 2 is Gold.
		// The press handlers read the currency back from the widgets, so prices and buttons stay
		// paired.
		List<ECurrencyType> aCurrs = new List<ECurrencyType>();
		
		//Which currencies can I buy this with?
		if( m_SelectedUpgrade != null )
		{
			if( m_SelectedUpgrade.CanBuyWithCurrency( ECurrencyType.Cash ) )
			{
				aCurrs.Add( ECurrencyType.Cash );
			}		
			if( m_SelectedUpgrade.CanBuyWithCurrency( ECurrencyType.Gold ) )
			{
				aCurrs.Add( ECurrencyType.Gold );
			}
		}


		// Also covers a null selection. At most two currencies exist, so the counts 0, 1 and 2
		// cover every case.
		if( aCurrs.Count == 0 )
		{
			//Can't buy
			m_CurrencyButton1.SetActive(false);
			m_CurrencyButton2.SetActive(false);
			m_CurrencyButtonSingle.SetActive(false);
			return;
		}

		if( aCurrs.Count == 1 )
		{
			//Single currency button
			m_CurrencyButton1.SetActive(false);
			m_CurrencyButton2.SetActive(false);
			m_CurrencySingle.SetValue( aCurrs[0], m_SelectedUpgrade.GetStorePrice( aCurrs[0] ) );
			m_CurrencyButtonSingle.SetActive(true);
		}
		else if( aCurrs.Count == 2 )
		{
			//Two buttons
			m_Currency1.SetValue( aCurrs[0], m_SelectedUpgrade.GetStorePrice( aCurrs[0] ) );
			m_Currency2.SetValue( aCurrs[1], m_SelectedUpgrade.GetStorePrice( aCurrs[1] ) );
			
			m_CurrencyButton1.SetActive(true);
			m_CurrencyButton2.SetActive(true);
			m_CurrencyButtonSingle.SetActive(false);
		}
	}

	public void RefreshModBuyBox()
	{
		bool showBox = m_SelectedMod != null;
		if( showBox )
		{
			int cost = m_Weapon.GetModCoinCost(m_SelectedMod.GetModType());
			// The mod price is paid in Cash. The single mod point is charged separately in
			// BuyModButtonPressed.
			m_CurrencyModCoins.SetValue( ECurrencyType.Cash, cost );
			m_ModDescription.text = m_SelectedMod.GetUpgradeDescString();
		}
		NGUITools.SetActive( m_BuyModBox, showBox );
	}

	public void BuyModButtonPressed()
	{
		if( m_SelectedMod )
		{
			//check if the player has enough mod coins
			GameDataPlayer player = GameData.GetInstance().GetPlayerData();
			int modPoints = player.GetCurrentCurrency(ECurrencyType.ModPoints);
			// Both mod points and cash are checked before anything is spent. A cash shortfall
			// returns with neither currency touched.
			int mpCost = 1; //all mod upgrades cost same amount now, change this to a variable if we want to change that
			if( modPoints >= mpCost )
			{
				//check if they have the cash
				int cost = m_Weapon.GetModCoinCost(m_SelectedMod.GetModType());
				if( player.GetCurrentCurrency(ECurrencyType.Cash) < cost )
				{
					//not enough cash
					PTPurchaseHelper.NotEnoughPrompt( ECurrencyType.Cash, cost );
					return;
				}

				// The cash and the mod point are both taken before Save, so the save records the
				// whole purchase.
				player.DecrementCurrentCurrency( ECurrencyType.Cash, cost );
				modPoints = modPoints - mpCost;
			
				m_SelectedMod.AddPoint();
				m_Weapon.CalcTotalModPoints();
				player.DecrementCurrentCurrency( ECurrencyType.ModPoints, mpCost );

				UpdateModAchievements( m_Weapon );

				GameData.GetInstance().Save();

				// These values are read after the deductions and the added point, so they report
				// the state after the purchase.
				Dictionary<string, string> analyticsParams = new Dictionary<string, string>();
				analyticsParams.Add( "ModID", m_SelectedMod.GetModType().ToString() );
				analyticsParams.Add( "WeaponID", m_Weapon.GetID() );
				analyticsParams.Add( "ModPoints", GameData.GetInstance().GetPlayerData().GetCurrentCurrency(ECurrencyType.ModPoints).ToString() );
				analyticsParams.Add( "ModPointsTotal", m_Weapon.GetTotalModPoints().ToString() );
				analyticsParams.Add( "ModUpgradeLevel", m_SelectedMod.GetModLevel().ToString() );
				analyticsParams.Add( "PlayerLevel", GameData.GetInstance().GetPlayerData().GetCurrentLevel().ToString() );
				analyticsParams.Add( "Coins", GameData.GetInstance().GetPlayerData().GetCurrentCurrency(ECurrencyType.Cash).ToString() );
				analyticsParams.Add( "Gold", GameData.GetInstance().GetPlayerData().GetCurrentCurrency(ECurrencyType.Gold).ToString() );
				analyticsParams.Add( "Cheater", PTCheatDetection.HasEverBeenFlaggedACheat() ? "1" : "0" );

				PTAnalytics.LogEventWithParameters( "G_WeaponModified", analyticsParams );

				// Clear the selection before RefreshLayout so the mod buy box hides and no mod
				// stays highlighted.
				m_SelectedMod = null;
				RefreshLayout();

				SoundManager.Play( SoundManager.ESound.Combo_Award3 );
			}
			else
			{
				UIScreen_Dialog_MessageBox.GetInstance().ShowMessageBox( Text.Get("STR_WEAPONMOD_NOTENOUGHPOINTS"), Text.Get("STR_WEAPONMOD_NOTENOUGHPOINTS_BODY"), EMessageBoxButtons.OkOnly, null, SoundManager.ESound.UI_Navigate );
				SoundManager.Play( SoundManager.ESound.UI_Navigate );
			}
		}
	}

	/// <summary>
	/// Minnow unlocks on any mod purchase. Mogul needs this weapon fully modded. Master needs every
	/// store weapon fully modded, this one included.
	/// </summary>
	private void UpdateModAchievements( GameDataStoreWeaponItem wpn )
	{
		Achievement_Binary a = PTAchievements.GetInstance().GetAchievement("Achievement_ModMinnow") as Achievement_Binary;
		a.Unlock();

		if( wpn.IsFullyModded() )
		{
			a = PTAchievements.GetInstance().GetAchievement("Achievement_ModMogul") as Achievement_Binary;
			a.Unlock();

			bool bModAllWeaponsAchievement = true;	//hypothesize that all weapons are modded
			List<GameDataStoreWeaponItem> weapons = GameData.GetInstance().GetStoreData().GetWeapons();
			foreach( GameDataStoreWeaponItem cur in weapons )
			{
				if( !cur.IsFullyModded() )
				{
					bModAllWeaponsAchievement = false;		//disprove it if we find a weapon not fully modded
				}
			}

			if( bModAllWeaponsAchievement )
			{
				a = PTAchievements.GetInstance().GetAchievement("Achievement_ModMaster") as Achievement_Binary;
				a.Unlock();
			}
		}
	}

	public void RefreshDeliverBox()
	{
		List<ECurrencyType> aCurrs = new List<ECurrencyType>();
		
		//Which currencies can I deliver with?
		if( m_SelectedUpgrade != null )
		{
			if( m_SelectedUpgrade.CanDeliverWithCurrency( ECurrencyType.Cash ) )
			{
				aCurrs.Add( ECurrencyType.Cash );
			}		
			if( m_SelectedUpgrade.CanDeliverWithCurrency( ECurrencyType.Gold ) )
			{
				aCurrs.Add( ECurrencyType.Gold );
			}
		}

		if( aCurrs.Count == 0 )
		{
			//Can't deliver??
			m_CurrencyButtonDeliver.SetActive(false);
			return;
		}

		// Only the first entry is shown, so Cash is preferred when both can pay for delivery.
		if( aCurrs.Count >= 1 )
		{
			//Single currency button
			m_CurrencyDeliver.SetValue( aCurrs[0], m_SelectedUpgrade.GetDeliveryCharge( aCurrs[0] ) );
			m_CurrencyButtonDeliver.SetActive(true);
		}
	}
	
	//user has pressed the buy upgrade button
	public void AttemptBuy(ECurrencyType eCurr)
	{
		// Runs before the selection and currency checks. A false result blocks the purchase with a
		// message and leaves m_eCurrentCurrency unchanged.
		if( !GameData.GetInstance().GetStoreData().HorribleSpecialCaseCheckForT1PistolSightsUpgrade( m_SelectedUpgrade ) )
		{
			UIScreen_Dialog_MessageBox dlg = UIScreen_Dialog_MessageBox.GetInstance();
			dlg.ShowMessageBox( Text.Get("STR_SPECIALCASE_UPGRADELOCKED"), Text.Get("STR_SPECIALCASE_UPGRADELOCKED_BODY"), EMessageBoxButtons.OkOnly, null, SoundManager.ESound.UI_Navigate );
			return;
		}

		// Stored because BuyDialogCallback runs later and buys with this currency, not with the
		// argument.
		m_eCurrentCurrency = eCurr;

		if( m_SelectedUpgrade != null && m_SelectedUpgrade.IsPurchasable() )
		{
			GameDataPlayer player = GameData.GetInstance().GetPlayerData();
			// The balance is compared here, before the dialog opens. The callback purchases
			// without comparing it again.
			if( player.GetCurrentCurrency( eCurr ) >= m_SelectedUpgrade.GetStorePrice( eCurr ) )
			{
				string strContent = string.Format(Text.Get("STR_WEAPONUI_CONFIRMUPGRADEMESSAGE"), Text.Orange(), m_SelectedUpgrade.GetName(), Text.White(), Text.Currency(m_SelectedUpgrade.GetStorePrice(eCurr), eCurr, true) );
				UIScreen_Dialog_MessageBox dlg = UIScreen_Dialog_MessageBox.GetInstance();
				SoundManager.ESound eSnd = eCurr == ECurrencyType.Gold ? SoundManager.ESound.UI_SpendGold : SoundManager.ESound.UI_SpendCash;
				dlg.ShowMessageBox( Text.Get("STR_WEAPONUI_CONFIRMPURCHASE"), strContent, EMessageBoxButtons.YesNo, BuyDialogCallback, eSnd) ;
			}
			else
			{
				//player doesn't have enough currency to buy it
				//show a message box to ask if they want to go to the shop
				PTPurchaseHelper.NotEnoughPrompt( eCurr, m_SelectedUpgrade.GetStorePrice( eCurr ) );
			}
		}
	}
	
	private void BuyDialogCallback( EMessageBoxResult eRes )
	{
		if( eRes == EMessageBoxResult.Yes )
		{
			//Get actual data store
			GameDataStore store = GameData.GetInstance().GetStoreData();
			
			store.PurchaseItem( m_SelectedUpgrade, m_eCurrentCurrency );
			
			//If the user has bought an upgrade, deselect it
			if( m_SelectedUpgrade.IsAwaitingDelivery() == false )
			{
				DeselectUpgrade();
			}
			else
			{
				RefreshLayout();	//normally happens in DeselectUpgrade, but we need to refresh things to show the upgrade instant buy box
			}
		}
	}
	
	//user wants to pay extra currency to get immediate upgrade delivery
	public void AttemptDeliver(ECurrencyType eCurr)
	{
		m_eCurrentCurrency = eCurr;

		if( m_SelectedUpgrade != null && m_SelectedUpgrade.IsAwaitingDelivery() )
		{
			GameDataPlayer player = GameData.GetInstance().GetPlayerData();
			if( player.GetCurrentCurrency( eCurr ) >= m_SelectedUpgrade.GetDeliveryCharge( eCurr ) )
			{
				string strContent = string.Format(Text.Get("STR_WEAPONUI_DELIVERUPGRADEMESSAGE"), Text.Orange(), m_SelectedUpgrade.GetName(), Text.White(), Text.Currency(m_SelectedUpgrade.GetDeliveryCharge(eCurr), eCurr, true) );
				UIScreen_Dialog_MessageBox dlg = UIScreen_Dialog_MessageBox.GetInstance();
				SoundManager.ESound eSnd = eCurr == ECurrencyType.Gold ? SoundManager.ESound.UI_SpendGold : SoundManager.ESound.UI_SpendCash;
				dlg.ShowMessageBox( Text.Get("STR_WEAPONUI_INSTANTDELIVERY2"), strContent, EMessageBoxButtons.YesNo, DeliverDialogCallback, eSnd) ;
			}
			else
			{
				//player doesn't have enough currency to buy it
				//show a message box to ask if they want to go to the shop
				PTPurchaseHelper.NotEnoughPrompt( eCurr, m_SelectedUpgrade.GetDeliveryCharge( eCurr ) );
			}
		}
	}
	
	private void DeliverDialogCallback( EMessageBoxResult eRes )
	{
		if( eRes == EMessageBoxResult.Yes )
		{
			// Checked again when the player confirms. The achievement unlocks only when a delivery
			// was actually paid for, and the selection is cleared either way.
			if( m_SelectedUpgrade.IsAwaitingDelivery() )
			{
				//Get actual data store
				GameDataStore store = GameData.GetInstance().GetStoreData();
				
				store.DeliverItemNow( m_SelectedUpgrade, m_eCurrentCurrency );

				//Unlock "Bigger and better" achievement
				Achievement_Binary a = PTAchievements.GetInstance().GetAchievement("Achievement_BiggerAndBetter") as Achievement_Binary;
				a.Unlock();
			}
			
			//If the user has bought an upgrade, deselect it
			DeselectUpgrade();
		}
	}
	
	public void DeselectUpgrade()
	{
		m_SelectedUpgrade = null;
		m_eView = EWeaponDetailsView.NoSelection;
		RefreshLayout();
	}
	
	//User presses buy single button
	public void BuyButtonSinglePressed()
	{
		AttemptBuy( m_CurrencySingle.GetCurrency() );
	}
	//User presses button 1
	public void BuyButton1Pressed()
	{
		AttemptBuy( m_Currency1.GetCurrency() );
	}
	
	//user presses button 2
	public void BuyButton2Pressed()
	{
		AttemptBuy( m_Currency2.GetCurrency() );
	}
	
	//User presses instant delivery button
	public void DeliverButtonPressed()
	{
		AttemptDeliver( m_CurrencyDeliver.GetCurrency() );
	}

	//User presses buy weapon button on confirm box
	public void BuyWeaponPressed()
	{
		GameDataStore kStore = GameData.GetInstance().GetStoreData();
		GameDataPlayer kPlayer = GameData.GetInstance().GetPlayerData();
		
		// Uses the currency stored by DoConfirmWeaponPurchase.
		kStore.PurchaseItem( m_Weapon, m_eCurrentCurrency );
				
		//If the user has bought an weapon, select it instead of their current one
		if( m_Weapon.IsAwaitingDelivery() == false )
		{
			kPlayer.SetActiveWeapon( m_Weapon );
		}
		
		SoundManager.ESound eSnd = m_eCurrentCurrency == ECurrencyType.Gold ? SoundManager.ESound.UI_SpendGold : SoundManager.ESound.UI_SpendCash;
		SoundManager.Play( eSnd );
		
		//Achievement for buying our first weapon
		Achievement_Binary a = PTAchievements.GetInstance().GetAchievement("Achievement_NewToys") as Achievement_Binary;
		a.Unlock();
		PTAchievements.GetInstance().UpdateWeaponUpgradeAchievements();	//'new toys' achievements get reinitialized when switching weapons

		m_ScreenManager.ActivateScreen("WeaponSelect", EUIScreenActivate.Normal);
	}
	
	//User presses no weapon on the confirm box
	public void NoBuyWeaponPressed()
	{
		//back to weaponselect
		m_ScreenManager.ActivateScreen("WeaponSelect", EUIScreenActivate.Normal);
	}
	
	//udpate the weapon stats by recalcing and asking the widgets
	//to display what they have been given
	public void RefreshStats()
	{
		m_Weapon.CalcUpgradedStats();
	
		// These four views show plain stats. Every other view reads m_SelectedUpgrade, so an
		// upgrade view must never be left with a null selection. RefreshLayout_UpgradeTab and
		// DeselectUpgrade keep that by resetting the view to NoSelection whenever they clear the
		// selection.
		if( m_eView == EWeaponDetailsView.NoSelection ||
		    m_eView == EWeaponDetailsView.ConfirmWeaponPurchase ||
		    m_eView == EWeaponDetailsView.PreviewWeapon ||
		    m_eView == EWeaponDetailsView.WeaponMod ) //just show stats normally
		{

			if( m_eView == EWeaponDetailsView.PreviewWeapon &&
			    m_ePreviewState == EWeaponPreviewState.ShowUpgrades)
			{
				m_StatDmg.Set( m_Weapon.GetStatString(EWeaponStat.Damage), m_Weapon.GetMaxUpgradeStatBonusString(EWeaponStat.Damage) );
				m_StatClip.Set( m_Weapon.GetStatString(EWeaponStat.Clip), m_Weapon.GetMaxUpgradeStatBonusString(EWeaponStat.Clip) );
				m_StatRange.Set( m_Weapon.GetStatString(EWeaponStat.Range), m_Weapon.GetMaxUpgradeStatBonusString(EWeaponStat.Range) );
				m_StatZoom.Set( m_Weapon.GetStatString(EWeaponStat.Zoom), m_Weapon.GetMaxUpgradeStatBonusString(EWeaponStat.Zoom) );
				m_StatReload.Set( m_Weapon.GetStatString(EWeaponStat.Reload), m_Weapon.GetMaxUpgradeStatBonusString(EWeaponStat.Reload) );

			}
			else
			{
				m_StatDmg.Set( m_Weapon.GetStatString(EWeaponStat.Damage) );
				m_StatClip.Set( m_Weapon.GetStatString(EWeaponStat.Clip) );
				m_StatRange.Set( m_Weapon.GetStatString(EWeaponStat.Range) );
				m_StatZoom.Set( m_Weapon.GetStatString(EWeaponStat.Zoom) );
				m_StatReload.Set( m_Weapon.GetStatString(EWeaponStat.Reload) );
			}

		}
		else //show hypothetical new stats with upgrade applied
		{
			m_StatDmg.Set( m_Weapon.GetStatString(EWeaponStat.Damage), m_SelectedUpgrade.GetNextStatBonusString(EWeaponStat.Damage) );
			m_StatClip.Set( m_Weapon.GetStatString(EWeaponStat.Clip), m_SelectedUpgrade.GetNextStatBonusString(EWeaponStat.Clip) );
			m_StatRange.Set( m_Weapon.GetStatString(EWeaponStat.Range), m_SelectedUpgrade.GetNextStatBonusString(EWeaponStat.Range) );
			m_StatZoom.Set( m_Weapon.GetStatString(EWeaponStat.Zoom), m_SelectedUpgrade.GetNextStatBonusString(EWeaponStat.Zoom) );
			m_StatReload.Set( m_Weapon.GetStatString(EWeaponStat.Reload), m_SelectedUpgrade.GetNextStatBonusString(EWeaponStat.Reload) );
		}
	}
	
	//Get currently selected upgrade details
	public GameDataStoreUpgradeItem GetSelectedUpgrade()
	{
		return m_SelectedUpgrade;
	}
	
	//Button pressed
	public void UpgradeButtonPressed( GameDataStoreUpgradeItem upgrade )
	{

		// Pressing the selected upgrade again deselects it.
		if( upgrade == m_SelectedUpgrade )
		{
			m_SelectedUpgrade = null;
			m_eView = EWeaponDetailsView.NoSelection;
		}
		else
		{
			m_SelectedUpgrade = upgrade;
			
			for( int i=0; i<3; ++i )
			{
				if( m_UpgradeButtons[i].GetUpgrade() == m_SelectedUpgrade )
				{
					// Relies on the enum's first three values lining up with the button order used
					// in RefreshUpgradeButtons (Magazine is button 0, ClipUpgrade button 1,
					// SightsUpgrade button 2). Reordering either the enum or the buttons breaks
					// this. If the upgrade is on no button, m_eView keeps its old value.
					m_eView = (EWeaponDetailsView)i;
				}
			}
		}
		
		RefreshLayout();
	}
	
	public void ModsButtonPressed()
	{
		m_SelectedUpgrade = null;
		// Pressing the mods button toggles between the mods tab and no selection, and always
		// clears any selected upgrade.
		if( m_eView != EWeaponDetailsView.WeaponMod )
		{
			m_eView = EWeaponDetailsView.WeaponMod;
		}
		else
		{
			m_eView = EWeaponDetailsView.NoSelection;
		}
		
		RefreshLayout();
	}

	public void OnWeaponModButtonPressed( FrontEndWeaponMod mod )
	{
		SelectWeaponMod(mod);
	}

	private void SelectWeaponMod( FrontEndWeaponMod mod )
	{
		// Pressing the selected mod again deselects it.
		if( m_SelectedMod != mod )
		{
			m_SelectedMod = mod;
		}
		else
		{
			m_SelectedMod = null;
		}

		foreach( FrontEndWeaponMod curMod in m_aModStats )
		{
			curMod.Refresh(m_SelectedMod == curMod);
		}

		if( m_SelectedMod != null )
		{
			m_UpgradeDesc.text = m_SelectedMod.GetInfoString();
		}
		else
		{
			m_UpgradeDesc.text = Text.Get("STR_WEAPONUPGRADE_MODSDESC");
		}

		RefreshModBuyBox();
	}
	
	
	private void PreviewBaseModelPressed()
	{
		m_ePreviewState = EWeaponPreviewState.Normal;
		UpdateWeaponPreviewState();
	}
	
	private void PreviewUpgradedPressed()
	{
		m_ePreviewState = EWeaponPreviewState.ShowUpgrades;
		UpdateWeaponPreviewState();
	}
	
	private void PreviewBuyButtonPressed()
	{
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		// m_ePreviewCurrency comes from the last preview layout, so this must match the price
		// shown on the preview panel.
		if( player.GetCurrentCurrency( m_ePreviewCurrency ) >= m_Weapon.GetStorePrice( m_ePreviewCurrency ) )
		{
			//nasty transition
			StartNastyPreviewToBuyTransition();
		}
		else
		{
			//player doesn't have enough currency to buy it
			//show a message box to ask if they want to go to the shop
			PTPurchaseHelper.NotEnoughPrompt( m_ePreviewCurrency, m_Weapon.GetStorePrice( m_ePreviewCurrency ) );
		}
	}
	
	private void StartNastyPreviewToBuyTransition()
	{
		m_eState = EUIScreenState.FadingIn;					//make the UI keep processing even though the next screen hasnt actually started fading in yet
		m_bNastyPreviewToBuyTransition = true;
		
		foreach( GameObject obj in m_aPreviewPanelTweeners )
		{
			UITweener[] aTweens = obj.GetComponents<UITweener>();
			foreach( UITweener tween in aTweens )
			{
				// Play(false) runs each tween in reverse to fade the preview panel out. The finish
				// check below waits for them all to stop.
				tween.Play(false);
			}	
		}
	}
	
	private void UpdateNastyPreviewToBuyTransition()
	{
		if( m_bNastyPreviewToBuyTransition )
		{
			bool bTweenersStillActive = false;
			foreach( GameObject obj in m_aPreviewPanelTweeners )
			{
				UITweener[] aTweens = obj.GetComponents<UITweener>();
				foreach( UITweener tween in aTweens )
				{
					// The transition counts as finished only when every tween on every listed
					// object has disabled itself.
					bTweenersStillActive |= tween.enabled;
				}	
			}
			
			//preview panel fading transition is now finished
			if( !bTweenersStillActive )
			{
				//Reset weapon back to base level, because the preview screen doesn't show the player his weapon upgrades
				//they will be horrified to discover they have to re-upgrade it when he returns next time!!
				if( m_WeaponModel != null )
				{
					GunModel gunModel = m_WeaponModel.GetGunModel();
					
					if( gunModel != null )
					{
						gunModel.ApplyUpgradeLevels( 0, 0, 0 );
						
						//Recentre
						m_WeaponRTT.Align3DWeaponAndCamera(m_WeaponModel);
					}
				}
			
				m_bNastyPreviewToBuyTransition = false;
				string strContent = string.Format(Text.Get("STR_WEAPONUI_CONFIRMPURCHASEMESSAGE"), Text.Orange(), m_Weapon.GetName(), Text.White(), Text.Currency(m_Weapon.GetStorePrice(m_ePreviewCurrency), m_ePreviewCurrency, true) );
				// Passing true skips activating the screen, since it is already active, so the
				// layout refresh and fade-in here must follow.
				DoConfirmWeaponPurchase( m_Weapon, m_ePreviewCurrency, Text.Get("STR_WEAPONUI_CONFIRMPURCHASE"), strContent, true );
				RefreshLayout();
				FadeIn();
			}
		}
	}
	
	public override void ButtonPressed(string strButton)
	{
		// The hardware back button behaves exactly like the on-screen Back.
		if( strButton == "Back" || strButton =="HWBack" )
		{		
			m_ScreenManager.Back();
		}
		else if( strButton == "GotoShop" )
		{
			// Kept off the back stack, so backing out of the shop skips this entry.
			m_ScreenManager.ActivateScreen("ShopSelect", EUIScreenActivate.DoNotAddToBackStack);
		}
		else if( strButton == "EnergyRefill" )
		{
			Energy.DisplayRefillScreen();
		}
	}

	public void BackToMissionPressed()
	{
		m_ScreenManager.Back();
	}
}
