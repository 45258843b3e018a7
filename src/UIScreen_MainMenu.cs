/*
 * Runs the title menu screen. Init hides the title panel and sets the more-games button from the
 * login state. Enter plays the title tweens, shows the backdrop and dev controls, and may unlock
 * the first deal. Each frame, Process works through a chain of one-time prompts: a low-performance
 * warning, then an out-of-date save notice with a currency award based on level, then a new
 * version check. The chain pauses while any modal dialog is open. The button handlers route to the
 * challenge map, options, the dev menu or the offer wall, and hardware back asks before quitting.
 */
using UnityEngine;
using System;

public class UIScreen_MainMenu : UIScreen
{

	public GameObject m_Backdrop;
	public UITweener m_BackdropTweener;
	public GameObject m_TitleTweeners;
	public GameObject m_MoreGamesButton;

	public enum EMainMenuState
	{
		Uninitialised,
		Active,
		OtherScreen
	}

	/// <summary>
	/// These flags are static, so they stay set when the menu is entered again, for the life of the
	/// process.
	/// </summary>
	private static bool s_bAutoFacebookLogin = false;
	private static bool s_bFlaggedOutOfDateSave = false;
	/// <summary>
	/// PrepareForScreenWithTitleBG sets this and Enter clears it, so the next Enter skips the title
	/// tween delay.
	/// </summary>
	protected bool m_bReturningFromOptions = false;
	private bool m_bCheckedForNewVersion = false;

	// Currency awarded for an out of date save
	private int coinsAwarded;
	/// <summary>
	/// These values are held between showing the save dialog and its callback, where
	/// UpdateSaveGameAward grants them.
	/// </summary>
	private int goldAwarded;
	// Warn users of circumstances where framerate will be low and they may encounter a delay when launching the application
	private static bool s_bWarnediPhone4 = false;

	public override void Init()
	{
		// Reset title tweener states
		m_TitleTweeners.GetComponent<UIPanel>().alpha = 0.0f;
		EnableTitleTweenerDelay(false);

		string sPlayerId = string.Empty;
		if (PTBackEnd.IsLoggedIn())
		{
			sPlayerId += PTBackEnd.GetUserID();
		}

		if ((!PTBackEnd.IsLoggedIn()) || (sPlayerId == string.Empty))
		{
			m_MoreGamesButton.SetActive(false);
		}
		else
		{
			// If the player is logged in but the offer wall is inactive, the button keeps whatever
			// state it already had.
			if (PTSupersonicOfferWall.Instance.Active)
			{
				m_MoreGamesButton.SetActive(true);
			}
		}
	}

	public override void Exit()
	{
		EnableTitleBackdrop(false);
	}

	public void EnableTitleBackdrop(bool bEnable)
	{
		if (bEnable)
		{
			// Set fullscreen backdrop to be visible and add it's tweener
			m_Backdrop.SetActive(true);
			// The Contains check stops repeated Enter calls from adding the tweener twice.
			if (!m_Tweeners.Contains(m_BackdropTweener))
			{
				m_Tweeners.Add(m_BackdropTweener);
			}
		}
		else
		{
			// Set fullscreen backdrop to be invisible and remove it's tweener
			if (m_Tweeners.Contains(m_BackdropTweener))
			{
				// The backdrop is hidden only while its tweener is listed. After
				// PrepareForScreenWithTitleBG removes the tweener, Exit leaves the backdrop
				// visible for the next screen.
				m_Backdrop.SetActive(false);
				m_Tweeners.Remove(m_BackdropTweener);
			}
		}
	}

	public void EnableTitleTweenerDelay( bool bDelay )
	{
		UITweener[] aTitleTweeners = m_TitleTweeners.GetComponents<UITweener>();
		foreach( UITweener titleTweener in aTitleTweeners )
		{
			if( bDelay )
			{
				titleTweener.delay = 0.65f;
			}
			else
			{
				titleTweener.delay = 0.0f;
			}
		}
	}

	public void PrepareForScreenWithTitleBG()
	{
		EnableTitleTweenerDelay(false);

		if (m_Tweeners.Contains( m_BackdropTweener ))
		{
			m_Tweeners.Remove( m_BackdropTweener );
		}
		m_bReturningFromOptions = true;
	}

	override public void Process( float fTimeStep )
	{
		SequentiallyCheckShowDialogsEtc();
	}

	public void ClearSaveCallback()
	{
		GameData.GetInstance().ClearSave();
		GameData.GetInstance().UpdateSaveVer();
		// The award is added before Save so that it is written with the updated save version.
		UpdateSaveGameAward();
		GameData.GetInstance().Save();
	}

	public void UpdateSaveVerCallback()
	{
		GameData.GetInstance().UpdateSaveVer();
		UpdateSaveGameAward();
		GameData.GetInstance().Save();
	}

	public override void Enter() 
	{
		// The title tweens are delayed only when arriving from another screen that is not one of
		// the title-background screens.
		if (!m_bReturningFromOptions && m_ScreenManager.GetPrevScreen() != null )
		{
			EnableTitleTweenerDelay( true );
		}
		m_bReturningFromOptions = false;
		EnableTitleBackdrop(true);
		
		SetUIObjectActive( "DevMenuButton", Globals.DebugInfoEnabled(), null );
		SetUIObjectActive( "DevMenuLabel", Globals.DebugInfoEnabled(), null );
		PTAnalytics.UJEvent( "J_04_FELoaded", null );
        CheckForFirstDealUnlock();
	}

	private void SequentiallyCheckShowDialogsEtc()
	{
		if( UIScreenManager.GetInstance().IsModalDialogActive() )
		{
			// Exit early if a modal dialog is already being displayed
			return;
		}

		if( ! s_bWarnediPhone4 )
		{
			ShowWarningForIPHONE4();
			// Returning here pushes the remaining checks to a later frame, after any warning
			// dialog has closed.
			return;
		}

		// Request that the user update their cloud save if it is out of date.
		if( ! s_bFlaggedOutOfDateSave )
		{
			// The flag is set before the check, so the notice appears at most once per run.
			s_bFlaggedOutOfDateSave = true;

			if (GameData.GetInstance().IsSaveOutOfDate())
			{					
				// Populate the Message box
				int playerLevel = GameData.GetInstance().GetPlayerData().GetCurrentLevel()+1;
				coinsAwarded = CalculateAwardedCoins(playerLevel);
				goldAwarded = CalculateAwardedGold(playerLevel);
				string strHeader = Text.Get("STR_NEWSAVEGAMETITLE");
				string strBody = Text.Get("STR_NEWSAVEGAMEBODY1"); // save backup information
				string strCurrencyAwardInfo = string.Empty;
				string strTail = Text.Get("STR_NEWSAVEGAMEBODY3"); // required user action (call support line and discuss)

				// Add currency award messaging if currency awarded
				if (coinsAwarded > 0 || goldAwarded > 0)
				{
					strCurrencyAwardInfo = "\n\n" + (string.Format(Text.Get("STR_NEWSAVEGAMEBODY2"), coinsAwarded, goldAwarded));
				}
				// Format message
				string strMessage = strBody + strCurrencyAwardInfo + "\n" + strTail;

				// Open Message Box
				UIScreen_Dialog_MessageBoxLarge.GetInstance().Setup( strHeader, strMessage, true, false, SaveGameChangedInformationCallBack, null );
				UIScreenManager.GetInstance().ActivateScreen( "Dialog_MessageBoxLarge", EUIScreenActivate.ActivateModalDialog );	
				return;
			}
		}

		// Start logged out only disabled checking facebook on front end initially and make sure that it only happens once...
		if( ! s_bAutoFacebookLogin )
		{
			s_bAutoFacebookLogin = true;
		}

		if (!m_bCheckedForNewVersion)
		{
			// This check runs once per screen instance, not once per process.
			NewVersionAvailableDialog.NewVersionDialogCreation();
			m_bCheckedForNewVersion = true;
		}
	}

	private void SaveGameChangedInformationCallBack()
	{
		UpdateSaveVerCallback();
	}

    public void CheckForFirstDealUnlock()
    {
        IAPDealItem unlockedDeal = PTInAppPurchasing.GetAvailableDeal();
        IAPDealItem firstDeal = PTInAppPurchasing.GetIAPItem("Deal_1") as IAPDealItem;
        // We don't have an unlocked deal
        if(unlockedDeal == null && !firstDeal.IsAvailableToPurchase() && !firstDeal.IsExpired())
        {
            firstDeal.Unlock();
            GameData.GetInstance().Save();
        }
    }

	public void StartButtonPressed()
	{
		GameDataPlayer gdPlayer = GameData.GetInstance().GetPlayerData();			
		// A new game outside debug and unlock-cheat modes skips the map: it queues the current
		// challenge and exits the UI straight into play.
		if( gdPlayer.IsNewGame() && ! Globals.DebugInfoEnabled() && !GameData.GetInstance().GetUnlockCheat())
		{
			gdPlayer.SetNewGame( false );
			PrepareForScreenWithTitleBG();
			Globals.SetFirstFrontEndScreen("ChallengeMap");
			Globals.SetNextLevel(GameData.GetInstance().GetCurrentChallenge());
			m_ScreenManager.ActivateScreen( null, EUIScreenActivate.ExitUI);
		}
		else
		{
			// Both branches clear the new-game flag, so this path is taken at most once.
			gdPlayer.SetNewGame( false );
			EnableTitleTweenerDelay( false );
			UIScreen_ChallengeMap.PrepareMap(false);
			m_ScreenManager.ActivateScreen( "ChallengeMap", EUIScreenActivate.Normal );
		}
	}

	public void OptionsButtonPressed()
	{
		PrepareForScreenWithTitleBG();
		m_ScreenManager.ActivateScreen( "Options", EUIScreenActivate.Normal );
	}

	public void DevMenuButtonPressed()
	{
		// The dev menu opens only in debug builds, and only if a screen with that name exists.
		if ( Debug.isDebugBuild && m_ScreenManager.FindScreenByName("DevMenu") != null )
		{
			PrepareForScreenWithTitleBG();
			m_ScreenManager.ActivateScreen( "DevMenu", EUIScreenActivate.Normal );
		}
	}

	public void MoreGamesButtonPressed()
	{
		PTSupersonicOfferWall.Instance.TriggerOfferWall();
	}

	private void ShowWarningForIPHONE4()
	{
		if( PerformanceManager.DeviceIsLowPerformer() )
		{
			UIScreen_Dialog_MessageBoxLarge.GetInstance().Setup( Text.Get("STR_WARNING_TITLE"), Text.Get("STR_WARNING_LOWSPEC"), true, true, null, null );
			UIScreenManager.GetInstance().ActivateScreen( "Dialog_MessageBoxLarge", EUIScreenActivate.ActivateModalDialog );
		}

		// The flag is set even when no warning is shown, so the device check runs only once.
		s_bWarnediPhone4 = true;
	}

	public override void ButtonPressed( string strButtonName )
	{		
		if( strButtonName == "HWBack" )
		{
			UIScreen_Dialog_MessageBox messageBox = UIScreen_Dialog_MessageBox.GetInstance();
			messageBox.ShowMessageBox( Text.Get("STR_EXITCONFIRMTITLE"), Text.Get("STR_EXITCONFIRMBODY"),
				EMessageBoxButtons.YesNo, ExitDialogCallback, SoundManager.ESound.UI_Navigate );
		}
	}

	private void ExitDialogCallback( EMessageBoxResult eResult )
	{
		if( eResult == EMessageBoxResult.Yes )
		{
			Application.Quit();
		}
	}
		
	private void UpdateSaveGameAward()
	{
		GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.Cash, coinsAwarded, true);
		GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.Gold, goldAwarded, true);
	}

	private int CalculateAwardedCoins(int playerLevel)
	{
		// The calculation runs in double and is then truncated. For example, level 3 gives 10000 *
		// 4.5 = 45000.
		return (int)(10000 * (playerLevel * 1.5 ));
	}

	private int CalculateAwardedGold(int playerLevel)
	{
		// For example, level 3 gives 6 gold.
		return playerLevel * 2;
	}
}
