/*
 * Fills in and lays out a details popup for the challenge passed to Setup. Setup stores the
 * challenge and sets the panel tween's start point from a viewport position. Enter finds the 2D
 * camera and calls Refresh, which works out the weapon requirement and calls UpdateContents to
 * fill labels, stars, reward and images. Refresh then chooses between the story panel, the
 * leaderboard window and the requirement panel. Process closes the screen when a click hits
 * nothing on the allowed layers, and the button handlers start the level, open the shop or upgrade
 * flow, or return to the challenge map. Enter and Process both read m_Challenge, so Setup must run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScreen_ChallengeDetails : UIScreen
{
	public GameObject m_StoryPanel;
	public GameObject m_MainPanel;
	public GameObject m_RequirementPanel;
	public GameObject m_WindowNormal;
	public GameObject m_WindowWithLeaderboard;
	public UITexture m_ChallengePic;
	public PTLeaderboardView m_LBView;
	public UITexture m_StoryFace;
	public UILabel m_StoryText;
	
	public GameObject m_MidPanel;
	public GameObject m_TopPanel;
	public GameObject m_WeaponsPanel;
	public GameObject m_RecommendedPanel;
	public GameObject m_RequiredPanel;
	public GameObject m_RequiredPerkPanel;
	public GameObject m_ButtonBarPlay;
	public GameObject m_ButtonBarUpgrade;
	public GameObject m_ButtonBarBoth;
	public GameObject m_ButtonBarCheat;
	public UILabel m_UpgradeButtonText;
	public UILabel m_UpgradeButtonTextSmall;
	
	public UILabel m_NameLabel;
	public UISprite m_ChallengeIconFrame;
	public UISprite m_ChallengeIcon;
	public UILabel m_ReqNameLabel;
	public UISprite m_ReqChallengeIconFrame;
	public UISprite m_ReqChallengeIcon;
	public UILabel m_DetailsLabel;
	public UILabel m_BestScoreLabel;
	public UILabel m_WeaponsLabel;
	/// <summary>
	/// Needs at least three entries, since UpdateContents indexes 0 to 2.
	/// </summary>
	public UISprite[] m_Stars;
	public UICurrencyValue m_RewardValue;
	public UILabel m_StaminaRequired;
	public UILabel m_RecommendedText;
	public UILabel m_RequiredText;
	public UILabel m_RequiredStatLabel;
	public UILabel m_RequiredStatValue;
	public UISprite m_RequiredStatSprite;
	public UILabel m_RequiredPerkText;
	public UISprite m_RequiredPerkIcon;

	public GameObject m_PriorityMissionIcon;					// container of UI components
	public UILabel m_PriorityMissionMultiplier;					// x mult label

	public TweenPosition m_PanelTweener;

	private const string c_IconTypePistol							= "Mission_Pistol";
	private const string c_IconTypeShotgun							= "Mission_Shotgun";
	private const string c_IconTypeMachineGun						= "Mission_MachineGun";
	private const string c_IconTypeRifle							= "Mission_Sniper";
	
	private const string c_IconStory								= "Map_Location_Icon_Story_UnLit";
	private const string c_IconChallenge							= "Map_Location_Icon_SideMission_UnLit";
	
	private const float c_fMainWindowXWithStoryPanel				= 130f;
	private const float c_fMainWindowXWithLeaderboard				= -200f;
	
	private Camera m_2DCam;
	private GameDataChallenge m_Challenge;
	/// <summary>
	/// Layer mask for the click-outside raycast in Process, built once in Init.
	/// </summary>
	private int m_iRaycastMask;
	private GameDataWeaponRequirement m_WeaponReq;
	private bool m_bHasRequirement;
	private Material m_ChallengePicMaterial;	// the copies made by the last refresh
	/// <summary>
	/// Copy made by the last UpdateStoryPanel; the next call destroys it and replaces it.
	/// </summary>
	private Material m_StoryFaceMaterial;
	
	/// <summary>
	/// Set by Init; GetInstance returns null before that.
	/// </summary>
	private static UIScreen_ChallengeDetails s_Instance = null;
	
	public void Setup( GameDataChallenge chal, Vector3 vViewportPos )
	{
		m_Challenge = chal;
		
		UIRoot uiRoot = m_uiRoot.GetComponent<UIRoot>();
		float fHeight = uiRoot.activeHeight;
		// Converts a viewport position in 0..1 to UI units centred on the screen. With
		// activeHeight 768 on a 1024x768 screen the width is 1024, so viewport (0.75, 0.5) becomes
		// (256, 0).
		float fWidth = fHeight * ( (float)Screen.width / (float)Screen.height );
		float fX = ( vViewportPos.x - 0.5f ) * fWidth;
		float fY = ( vViewportPos.y - 0.5f ) * fHeight;
		
		// start the tween from the viewport position
		Vector3 vPos = new Vector3( fX, fY );
		m_PanelTweener.from = vPos;

		// The icon starts hidden so that UpdatePriorityMissionIcon sees a change and fills the
		// multiplier label whenever the icon should show.
		NGUITools.SetActive( m_PriorityMissionIcon, false );
	}
	
	public void Refresh()
	{
		// Challenge icon
		m_ChallengeIconFrame.spriteName = m_Challenge.IsStoryMission() ? c_IconStory : c_IconChallenge;
		// The requirement panel's frame and icon mirror the main panel's.
		m_ReqChallengeIconFrame.spriteName = m_ChallengeIconFrame.spriteName;
		
		List<GameDataChallengeWeapon> weapons = m_Challenge.GetWeapons();
		// Only the first weapon decides the icon. A class other than the four tested leaves the
		// sprite from the previous refresh, and an empty list falls back to the pistol icon.
		if ( weapons.Count > 0 ) {
			if ( weapons[0].m_eWeaponClass == EWeaponClass.Pistol ) {
				m_ChallengeIcon.spriteName = c_IconTypePistol;
			}
			if ( weapons[0].m_eWeaponClass == EWeaponClass.Shotgun ) {
				m_ChallengeIcon.spriteName = c_IconTypeShotgun;
			}
			if ( weapons[0].m_eWeaponClass == EWeaponClass.MachineGun ) {
				m_ChallengeIcon.spriteName = c_IconTypeMachineGun;
			}
			if ( weapons[0].m_eWeaponClass == EWeaponClass.SniperRifle ) {
				m_ChallengeIcon.spriteName = c_IconTypeRifle;
			}
		}
		else {
			m_ChallengeIcon.spriteName = c_IconTypePistol;
		}
		m_ReqChallengeIcon.spriteName = m_ChallengeIcon.spriteName;
		
		GameData.GetInstance().GetPlayerData().RefreshWeaponStats();
		
		m_WeaponReq = m_Challenge.CheckWeaponRequirements();
		// A non-null requirement may be only a recommendation; m_bHasRequirement is true only for
		// a hard requirement, which swaps the main panel for the requirement panel.
		m_bHasRequirement = m_WeaponReq != null && m_WeaponReq.IsRequired();
		
		// UpdateContents branches on m_WeaponReq, so it must follow the assignment above.
		UpdateContents( m_Challenge );
		
		// The story panel needs story text and no hard requirement, and the leaderboard check
		// below overrides it.
		bool bStoryPanel = m_Challenge.GetStoryText() != string.Empty && !m_bHasRequirement;
		
		bool bShowLeaderboard = m_Challenge.IsCompleted() && PTBackEnd.IsLoggedIn();
		if ( bShowLeaderboard ) {
			bStoryPanel = false;
		}
		
		Vector3 vPos = this.m_MainPanel.transform.localPosition;
		// The leaderboard position wins over the story position. A completed challenge with a
		// logged-in player puts the main window at x -200, story text alone puts it at 130,
		// otherwise it sits at 0.
		vPos.x = bStoryPanel ? c_fMainWindowXWithStoryPanel : 0f;
		vPos.x = bShowLeaderboard ? c_fMainWindowXWithLeaderboard : vPos.x;
		this.m_MainPanel.transform.localPosition = vPos;
		
		NGUITools.SetActive( m_StoryPanel, bStoryPanel );
		NGUITools.SetActive( m_MainPanel, !m_bHasRequirement );
		NGUITools.SetActive( m_RequirementPanel, m_bHasRequirement );
		NGUITools.SetActive( m_WindowNormal, !bShowLeaderboard );
		NGUITools.SetActive( m_WindowWithLeaderboard, bShowLeaderboard );
		
		if ( bShowLeaderboard ) {
			// Leaderboard data is requested only when the leaderboard window is shown.
			m_LBView.RequestData(m_Challenge.GetID());
		}
		
		if ( bStoryPanel ) {
			UpdateStoryPanel( m_Challenge );
		}

		UpdatePriorityMissionIcon();

		// Update icon highlight
		int requiredEnergy = m_Challenge.GetEnergyCost();
		// Shows the challenge's energy cost on the global info bar. The back, shop, cheat, upgrade
		// and click-outside paths reset it to 0.
		PTGlobalInfoBar.GetInstance().SetHighlightedEnergy( requiredEnergy );
	}

	public static UIScreen_ChallengeDetails GetInstance()
	{
		return s_Instance;
	}

	public override void Init()
	{
		// set mask to everything except the challenge map locations
		m_iRaycastMask = ( ( 1 << 16 ) - 1 ) & ~( 1 << LayerMask.NameToLayer( "NGUI - Scrolling Challenge Map" ) );
		
		s_Instance = this;
	}

	public override void Process( float fTimeStep )
	{
		UpdatePriorityMissionIcon();
		
		// Clicks during fade-out are ignored. Otherwise a ray from the 2D camera that hits no
		// collider on the masked layers, which includes clicks on the excluded map layer, returns
		// to the challenge map.
		if ( m_eState != EUIScreenState.FadingOut && Input.GetMouseButtonDown(0) ) {
			// m_2DCam is looked up in Enter, so Process depends on Enter having run.
			Ray ray = m_2DCam.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit = new RaycastHit();
			bool bHit = Physics.Raycast( ray, out hit, 1000.0f, m_iRaycastMask );
			if ( !bHit ) {
				SoundManager.Play( SoundManager.ESound.UI_Back );
				m_ScreenManager.ActivateScreen( "ChallengeMap", EUIScreenActivate.Normal );
				PTGlobalInfoBar.GetInstance().SetHighlightedEnergy( 0 );
			}
			else {
				Debug.Log( "Clicked on '" + hit.collider.gameObject.name + "'" );
			}
		}
	}

	public override void Enter()
	{
		if ( m_2DCam == null ) {
			m_2DCam = GameObject.Find( "Global_Camera_2D" ).GetComponent<Camera>();
		}
		
		// update
		Refresh();
	}

	public override void Exit()
	{
		// release the texture
		m_StoryFace.material.mainTexture = null;
		m_ChallengePic.material.mainTexture = null;
	}

	public override void ButtonPressed( string strButton )
	{
		// Back and HWBack take the same route back to the challenge map.
		if ( strButton == "Back" || strButton == "HWBack" ) {
			m_ScreenManager.ActivateScreen( "ChallengeMap", EUIScreenActivate.Normal );
			PTGlobalInfoBar.GetInstance().SetHighlightedEnergy( 0 );
		}
		else if ( strButton == "GotoShop" ) {
			// The shop opens without adding this screen to the back stack.
			m_ScreenManager.ActivateScreen( "ShopSelect", EUIScreenActivate.DoNotAddToBackStack );
			PTGlobalInfoBar.GetInstance().SetHighlightedEnergy( 0 );
		}
		else if ( strButton == "EnergyRefill" ) {
			Energy.DisplayRefillScreen();
		}
	}

	public void PlayButtonPressed()
	{
		// stop recommending weapon switching
		GameData.GetInstance().SetRecommendationIgnored( m_WeaponReq );
		
		int iCost = m_Challenge.GetEnergyCost();
		Energy energy = GameData.GetInstance().GetEnergy();
		// The level starts only when current energy covers the cost: 5 energy against a cost of 5
		// proceeds, while 4 opens the refill prompt.
		if ( energy.GetCurrentEnergy() >= iCost ) {
			if ( m_Challenge.GetID().CompareTo("BarnI") == 0 ) {
				PTAnalytics.UJEvent("J_06_ClickBeginMission");
			}

			// set next level			
			Globals.SetNextLevel( m_Challenge );
			
			// A null screen with ExitUI leaves the menu UI; the next level has just been set.
			m_ScreenManager.ActivateScreen( null, EUIScreenActivate.ExitUI );
		}
		else {
			energy.PromptForEnergyRefill();
		}
	}

	public void CheatButtonPressed()
	{
		// set next level
		Globals.SetNextLevel( m_Challenge );
		// SkipChallenge runs before the map refresh, so RefreshChallenge and the unlock sequence
		// see the challenge after the skip.
		m_Challenge.SkipChallenge();

		UIScreen_ChallengeMap.GetInstance().RefreshChallenge( m_Challenge );
		m_ScreenManager.ActivateScreen( "ChallengeMap", EUIScreenActivate.Normal );
		UIScreen_ChallengeMap.GetInstance().BeginUnlockSequence();
		
		// Deals are updated for the first weapon's class only, and not at all when the challenge
		// lists no weapons.
		if ( m_Challenge.GetWeapons().Count > 0 ) {
			WeaponDealManager.UpdateDeals( m_Challenge.GetWeapons()[ 0 ].m_eWeaponClass );
		}

		PTGlobalInfoBar.GetInstance().SetHighlightedEnergy( 0 );
	}

	public void UpgradeButtonPressed()
	{
		// Nothing happens when there is no requirement or recommendation.
		if ( m_WeaponReq != null ) {
			m_WeaponReq.JumpToUpgrade( m_ScreenManager );
			PTGlobalInfoBar.GetInstance().SetHighlightedEnergy( 0 );
		}
	}

	private void UpdatePriorityMissionIcon() 
	{
		// Process calls this every frame. The multiplier label is written only at the moment the
		// icon turns on.
		bool bShowIcon = m_Challenge.IsPriorityMission() && GameData.GetInstance().GetCoopData().IsChallengeActive();

		// toggle
		if ( m_PriorityMissionIcon.activeSelf != bShowIcon ) {
			NGUITools.SetActive( m_PriorityMissionIcon, bShowIcon );
			
			if ( bShowIcon ) {
				// A multiplier of 2 shows as x2.
				m_PriorityMissionMultiplier.text = string.Format( "x{0}", m_Challenge.GetPriorityMissionMultiplier() );
			}
		}
	}

	private void UpdateStoryPanel( GameDataChallenge chal )
	{
		// load the face texture
		Material mtl = new Material( m_StoryFace.material );
		mtl.mainTexture = UIScreenManager.GetDialogCharacterTexture( chal.GetStoryCharacter(), false );
		Destroy( m_StoryFaceMaterial );
		m_StoryFace.material = m_StoryFaceMaterial = mtl;
		
		m_StoryText.text = chal.GetStoryText();
	}

	public void UpdateContents( GameDataChallenge chal )
	{
		// The cheat bar follows the debug setting, regardless of the branches below.
		NGUITools.SetActive( m_ButtonBarCheat, Globals.DebugInfoEnabled() );
		bool bIsPerkReq = false;
		
		// Three layouts. No requirement shows the normal panels with only Play. A hard requirement
		// hides the top and weapons panels and shows what is needed. A recommendation shows the
		// recommendation text with the combined button bar.
		if ( m_WeaponReq == null ) {
			m_MidPanel.transform.localPosition = Vector3.zero;
			NGUITools.SetActive( m_MidPanel, true );
			NGUITools.SetActive( m_TopPanel, true );
			NGUITools.SetActive( m_WeaponsPanel, true );
			NGUITools.SetActive( m_RecommendedPanel, false );
			NGUITools.SetActive( m_RequiredPanel, false );
			NGUITools.SetActive( m_RequiredPerkPanel, false );
			NGUITools.SetActive( m_ButtonBarPlay, true );
			NGUITools.SetActive( m_ButtonBarUpgrade, false );
			NGUITools.SetActive( m_ButtonBarBoth, false );
		}
		else if ( m_WeaponReq.IsRequired() ) {
			NGUITools.SetActive( m_MidPanel, true );
			NGUITools.SetActive( m_TopPanel, false );
			NGUITools.SetActive( m_WeaponsPanel, false );
			NGUITools.SetActive( m_RecommendedPanel, false );
			
			// A perk requirement fills the localized format with the required level and the perk's
			// name.
			if ( m_WeaponReq.IsPerk() ) {
				bIsPerkReq = true;

				NGUITools.SetActive( m_RequiredPanel, false );
				NGUITools.SetActive( m_RequiredPerkPanel, true );
				
				// required perk to run the challenge, just forward the information
				GameDataStorePerkItem storePerk = m_WeaponReq.GetStorePerk();
				m_RequiredPerkText.text = string.Format( Text.Get("STR_REQUIRED_GADGET"), m_WeaponReq.GetReqdPerkLevel(), storePerk.GetName() );
				m_RequiredPerkIcon.spriteName = storePerk.GetIconName();
			}
			else {
				NGUITools.SetActive( m_RequiredPanel, true );
				NGUITools.SetActive( m_RequiredPerkPanel, false );
				
				m_RequiredText.text = string.Format( Text.Get("STR_REQUIRED_WEAPON"), GameDataChallenge.GetWeaponClassName( m_WeaponReq.GetClass() ) );
				m_RequiredStatLabel.text = m_WeaponReq.GetStatName();
				m_RequiredStatValue.text = m_WeaponReq.GetStatValueString();
				m_RequiredStatSprite.spriteName = m_WeaponReq.GetStatIcon();
			}

			// Without the unlock cheat, a hard requirement offers only the upgrade bar; with it,
			// the combined bar is shown instead.
			if ( !GameData.GetInstance().GetUnlockCheat() ) {
				NGUITools.SetActive( m_ButtonBarPlay, false );
				NGUITools.SetActive( m_ButtonBarUpgrade, true );
				NGUITools.SetActive( m_ButtonBarBoth, false );
			}
			else {
				NGUITools.SetActive( m_ButtonBarPlay, false );
				NGUITools.SetActive( m_ButtonBarUpgrade, false );
				NGUITools.SetActive( m_ButtonBarBoth, true );
			}
			
			m_MidPanel.transform.localPosition = new Vector3( 0.0f, -65.0f, 0.0f );			// adjust position to center upgrade button properly (factoring in missing par & score section
		}
		else {
			m_MidPanel.transform.localPosition = Vector3.zero;
			NGUITools.SetActive( m_MidPanel, true );
			NGUITools.SetActive( m_TopPanel, true );
			NGUITools.SetActive( m_WeaponsPanel, false );
			NGUITools.SetActive( m_RecommendedPanel, true );
			NGUITools.SetActive( m_RequiredPanel, false );
			NGUITools.SetActive( m_RequiredPerkPanel, false );
			NGUITools.SetActive( m_ButtonBarPlay, false );
			NGUITools.SetActive( m_ButtonBarUpgrade, false );
			NGUITools.SetActive( m_ButtonBarBoth, true );
			
			m_RecommendedText.text = m_WeaponReq.GetRecommendationText();
		}

		// The upgrade text names a gadget only for a perk requirement and a weapon otherwise,
		// including when there is no requirement.
		if ( !bIsPerkReq ) {
			m_UpgradeButtonText.text = Text.Get( "STR_UPGRADE_WEAPON" );
			m_UpgradeButtonTextSmall.text = Text.Get( "STR_UPGRADE_WEAPON_SHORT" );
		}
		else {
			m_UpgradeButtonText.text = Text.Get( "STR_UPGRADE_GADGET" );
			m_UpgradeButtonTextSmall.text = Text.Get( "STR_UPGRADE_GADGET_SHORT" );
		}

		m_NameLabel.text = m_Challenge.GetSceneOrChallengeString(false) + m_Challenge.GetName().ToUpper();
		m_ReqNameLabel.text = m_Challenge.GetSceneOrChallengeString(false) + m_Challenge.GetName().ToUpper();
		
		List<GameDataChallengeGoal> goals = m_Challenge.GetGoals();
		string details = string.Empty;
		int index = 0;
		// Goals are joined with a blank line between them, so two goals give A, then \n\n, then B;
		// with no goals the label is empty.
		foreach ( GameDataChallengeGoal goal in goals ) {
			ChallengeGoal GoalItem = ChallengeGoal.Create( null, goal );
			string strGoal = GoalItem.GetLongDescription();
			if ( index > 0 ) {
				details += "\n\n";
			}
			details += strGoal;
			index++;
		}
		m_DetailsLabel.text = details;
		
		m_WeaponsLabel.text = m_Challenge.GetWeaponClassesString().ToUpper();

		// load the image
		Material mtl = new Material( m_ChallengePic.material );
		mtl.mainTexture = UIScreenManager.GetChallengeInfoImage( chal.GetChallengePic() );
		Destroy( m_ChallengePicMaterial );
		m_ChallengePic.material = m_ChallengePicMaterial = mtl;

		// Stars fill up to the best star count: 2 best stars fill indices 0 and 1 and leave 2
		// empty.
		for ( int i = 0; i < 3; i++ ) {
			bool bEarned = m_Challenge.GetBestStars() > i;
			m_Stars[ i ].spriteName = bEarned ? "Star_Filled" : "Star_Empty";
		}
		
		m_RewardValue.SetValue( ECurrencyType.Cash, m_Challenge.GetAvailableReward() );

		// player's best score
		int iBestScore = m_Challenge.GetBestScore();
		// A best score of 0 or less shows a dash. Otherwise the score gets group separators from
		// the current culture, so 12345 shows as 12,345 where the separator is a comma.
		if ( iBestScore > 0 ) {
			m_BestScoreLabel.text = string.Format( "{0:#,0}", iBestScore );
		}
		else {
			m_BestScoreLabel.text = "-";
		}
		
		// An energy cost of 3 gives the text :NRG:x3.
		m_StaminaRequired.text = string.Format( ":NRG:x{0}", m_Challenge.GetEnergyCost() );
	}
}
