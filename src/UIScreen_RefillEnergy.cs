/*
 * A modal dialog for restoring energy. The player can pay gold for a full refill, watch a rewarded
 * video for one point, open the shop, or invite friends through Facebook. Start records the
 * original positions and window height. Enter caches the "EnergyRefill" video and sets the cost
 * text, and Update and Process keep the Facebook buttons, energy timer, video label and layout
 * current. Each button handler first logs an analytics event through RefillScreenButtonEvent; gold
 * is spent and energy changed only in the callbacks, which then save the game data. A static flag
 * ensures that only one rewarded callback grants energy per video started.
 */
using System.Collections.Generic;

public class UIScreen_RefillEnergy : UIScreen
{
	public TweenPosition	m_PanelTweener;
	public UILabel			m_RefillCurrencyString;

	public UnityEngine.GameObject	m_BuyForCurrency;
	/// <summary>
	/// The local y taken in Start; Update writes it back every frame so the button stays at its
	/// editor height.
	/// </summary>
	private int				m_BuyForCurrencyY1;
	public int				m_BuyForCurrencyY2;
	public UnityEngine.GameObject	m_BuyAnyPackage;
	private int				m_BuyAnyPackageY1;
	public int				m_BuyAnyPackageY2;
	public UnityEngine.GameObject	m_LoginFacebook;
	public UnityEngine.GameObject	m_InviteFriends;
	public UnityEngine.GameObject	m_EnoughDialog;
	public UnityEngine.GameObject	m_RestorePanel;

	public UILabel m_MoreStaminaLabel;
	public UILabel m_MoreStaminaMaxLabel;
	public UILabel m_MoreStaminaTimerLabel;

	public UILabel m_VideoForStaminaLabel;
	public UILabel m_WatchVideoLabel;

	public UnityEngine.GameObject	m_VungleOption;
	public UnityEngine.GameObject	m_MoreStaminaRoot;
	public UnityEngine.GameObject	m_SpecialAgentRoot;
	public UISprite					m_Window;
	
	/// <summary>
	/// Passed to ShowVungleOption every frame from Update, so the video row is shown or hidden
	/// according to this flag alone.
	/// </summary>
	public bool						m_ShowIOSAndroid = true;

	UnityEngine.Vector3				m_OrigMoreStaminaRootPos;
	UnityEngine.Vector3				m_OrigSpecialAgentRootPos;
	/// <summary>
	/// The window height without the video row; ShowVungleOption adds 70 to this base, so the
	/// growth never piles up.
	/// </summary>
	int								m_OriginalWindowHeight;

	// Use this for initialization
	public void Start ()
	{
		if(m_BuyAnyPackage != null)
		{
			// The cast drops any fractional part of the position.
			m_BuyAnyPackageY1 = (int) m_BuyAnyPackage.transform.localPosition.y;
		}
		if(m_BuyForCurrency != null)
		{
			m_BuyForCurrencyY1 = (int) m_BuyForCurrency.transform.localPosition.y;
		}

		// The stamina root and m_Window are read with no null check, so they must be assigned; the
		// special agent root is optional.
		m_OrigMoreStaminaRootPos = m_MoreStaminaRoot.transform.localPosition;
		if(m_SpecialAgentRoot != null)
		{
			m_OrigSpecialAgentRootPos = m_SpecialAgentRoot.transform.localPosition;
		}

		m_OriginalWindowHeight = m_Window.height;

		// The argument 1 matches the single energy point AddEnergy grants in AdvertFinished.
		m_VideoForStaminaLabel.text = string.Format(Text.Get("STR_VIDEOADVERT_WATCHFORSTAMINA"), 1);

	}

	bool m_bAdActive;

	public override void Enter()
	{
		// Clearing the flag lets UpdateVungleButton refresh the label again. The same placement
		// name is used for caching, the availability check and display.
		m_bAdActive = false;
		PTAdvertising.CacheVideoAdvert("EnergyRefill");

		if(m_RefillCurrencyString != null)
		{
			string sCostString = Text.Currency(GameData.GetInstance().GetEnergy().GetRefillCostGold(), ECurrencyType.Gold, true);
			m_RefillCurrencyString.text = string.Format(Text.Get("STR_REFILLFOR"), sCostString);
		}

		UpdateEnoughMessage();

		UpdateVungleButton();
	}

	public override void Process(float fTimeStep)
	{
		UpdateVungleButton();
	}

	private void UpdateEnoughMessage()
	{
		// The number of points missing; for example, max 10 and current 7 gives 3.
		int iToRestore = GameData.GetInstance().GetEnergy().GetMaxEnergy() - GameData.GetInstance().GetEnergy().GetCurrentEnergy();
		
		UnityEngine.Vector3 vPanelPos = m_RestorePanel.transform.localPosition;
		if(iToRestore > 0)
		{
			int iCost = GameData.GetInstance().GetEnergy().GetRefillCostGold();
			int iGold = GameData.GetInstance().GetPlayerData().GetCurrentCurrency(ECurrencyType.Gold);
			// When energy is missing and the refill is affordable, the restore panel moves to x =
			// -93 to make room for the enough dialog. In every other case it is centred at 0 and
			// the dialog is hidden.
			if(iCost <= iGold)
			{
				vPanelPos.x = -93;
				if(m_EnoughDialog != null)
				{
					m_EnoughDialog.SetActive(true);
				}
			}
			else
			{
				vPanelPos.x = 0;
				if(m_EnoughDialog != null)
				{
					m_EnoughDialog.SetActive(false);
				}
			}				
		}
		else
		{
			vPanelPos.x = 0;
			if(m_EnoughDialog != null)
			{
				m_EnoughDialog.SetActive(false);
			}
		}
		m_RestorePanel.transform.localPosition = vPanelPos;
	}

	private void UpdateVungleButton()
	{
		// While a video is playing the label is left alone.
		if(!m_bAdActive)
		{
			if(PTAdvertising.IsVideoAdvertAvailable("EnergyRefill"))
			{
				m_WatchVideoLabel.text = string.Format(Text.Get("STR_VIDEOADVERT_WATCHVIDEO"), 1);
			}
			else
			{
				m_WatchVideoLabel.text = Text.Get("STR_VIDEOADVERT_NOTREADY");
			}
		}
	}

	private void ShowVungleOption(bool bShow)
	{
		if(bShow)
		{
			m_VungleOption.SetActive(true);
			// Offsets are always applied to the stored originals (stamina root down 60, special
			// agent root down 70, window +70), so calling this every frame stays stable.
			UnityEngine.Vector3 vPos = m_OrigMoreStaminaRootPos;
			UnityEngine.Vector3 vPos2 = m_OrigSpecialAgentRootPos;
			vPos.y -= 60;
			vPos2.y -= 70;

			m_MoreStaminaRoot.transform.localPosition = vPos;
			if(m_SpecialAgentRoot != null)
			{
				m_SpecialAgentRoot.transform.localPosition = vPos2;
			}
			m_Window.height = m_OriginalWindowHeight + 70;

		}
		else
		{
			m_VungleOption.SetActive(false);
			m_MoreStaminaRoot.transform.localPosition = m_OrigMoreStaminaRootPos;
			if(m_SpecialAgentRoot != null)
			{
				m_SpecialAgentRoot.transform.localPosition = m_OrigSpecialAgentRootPos;
			}
			m_Window.height = m_OriginalWindowHeight;
		}
	}

	void Update()
	{
		bool bFacebookLoggedIn = PTFacebook.IsLoggedIn();

		if(m_InviteFriends != null)
		{
			m_InviteFriends.SetActive(bFacebookLoggedIn);
		}
		if(m_LoginFacebook != null)
		{
			m_LoginFacebook.SetActive(!bFacebookLoggedIn);
		}
		// Resets the y every frame, which undoes any other change to these two buttons' heights.
		if(m_BuyAnyPackage != null)
		{
			UnityEngine.Vector3 vPos1 = m_BuyAnyPackage.transform.localPosition;
			vPos1.y = m_BuyAnyPackageY1;
			m_BuyAnyPackage.transform.localPosition = vPos1;
		}
		if(m_BuyForCurrency != null)
		{
			UnityEngine.Vector3 vPos = m_BuyForCurrency.transform.localPosition;
			vPos.y = m_BuyForCurrencyY1;
			m_BuyForCurrency.transform.localPosition = vPos;
		}

		Energy energy = GameData.GetInstance().GetEnergy();
		// Full energy shows the max label; otherwise the timer to the next segment is shown.
		bool bNotFull = energy.GetCurrentEnergy() < energy.GetMaxEnergy();
		NGUITools.SetActive(m_MoreStaminaLabel.gameObject, bNotFull);
		NGUITools.SetActive(m_MoreStaminaTimerLabel.gameObject, bNotFull);
		NGUITools.SetActive(m_MoreStaminaMaxLabel.gameObject, !bNotFull);
		if (bNotFull)
		{
			m_MoreStaminaTimerLabel.text = energy.GetTimeUntilNextSegment();
		}

		ShowVungleOption(m_ShowIOSAndroid);
	}

	public void RefillScreenButtonEvent(string strButtonPressed)
	{
		// Every handler sends this event first, with the button name, current stamina and gold as
		// strings.
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("ButtonPressed", strButtonPressed);
		dict.Add("CurrentStamina", GameData.GetInstance().GetEnergy().GetCurrentEnergy().ToString());
		dict.Add("Gold", GameData.GetInstance().GetPlayerData().GetCurrentCurrency(ECurrencyType.Gold).ToString());
		PTAnalytics.LogEventWithParameters("G_StaminaRefillDialog", dict);
	}

	public override void ButtonPressed(string strButton)
	{
		// The hardware back key is logged as "Back" too.
		if(strButton == "Back" || strButton == "HWBack")
		{
			RefillScreenButtonEvent("Back");
			m_ScreenManager.ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);
		}
		else if(strButton == "GotoShop")
		{
			RefillScreenButtonEvent("GotoShop");
			// The modal is closed before the shop is opened.
			m_ScreenManager.ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);				
			m_ScreenManager.ActivateScreen("ShopSelect", EUIScreenActivate.Normal);
		}
	}

	public void BuyButtonPressed()
	{
		UnityEngine.Debug.Log("BuyButtonPressed");
		RefillScreenButtonEvent("BuyForGold");

		// Energy exactly at max shows the full popup instead of a purchase.
		if (GameData.GetInstance().GetEnergy().GetCurrentEnergy() == GameData.GetInstance().GetEnergy().GetMaxEnergy())
		{
			DoEnergyFullPopup();
		}
		else
		{
			GameDataPlayer player = GameData.GetInstance ().GetPlayerData ();
			
			// This only checks affordability; gold is deducted in PurchaseEnergyOkCallback after
			// the player confirms.
			if (player.GetCurrentCurrency (ECurrencyType.Gold) >= GameData.GetInstance ().GetEnergy ().GetRefillCostGold ())
			{
				string sTitle = Text.Get ("STR_ENERGYREFILL_CONFIRM").ToUpper ();
				string sMessage = string.Format (Text.Get ("STR_ENERGYREFILL_CONFIRM_MESSAGE"), Text.Currency (GameData.GetInstance ().GetEnergy ().GetRefillCostGold (), ECurrencyType.Gold, true));

				UIScreen_Dialog_MessageBoxMedium.GetInstance ().Setup (sTitle, 
				                                                       sMessage,
				                                                       true, true,
				                                                       PurchaseEnergyOkCallback,
				                                                       null);
				UIScreen_Dialog_MessageBoxMedium.GetInstance ().SetOkButton (true, PurchaseEnergyOkCallback, true);
				UIScreenManager.GetInstance ().ActivateScreen ("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
			}
			else
			{
				// Not enough gold: the purchase helper is shown the refill cost.
				PTPurchaseHelper.NotEnoughPrompt (ECurrencyType.Gold, GameData.GetInstance ().GetEnergy ().GetRefillCostGold ());
			}
		}
	}

	private void DoEnergyFullPopup()
	{
		string sTitle = Text.Get ("STR_ENERGYFULL").ToUpper ();
		string sMessage = null;

		// Special agents get the plain message; other players get the upsell text.
		if (GameData.GetInstance ().IsSpecialAgent ())
		{
			sMessage = Text.Get ("STR_ENERGYFULL_MESSAGE");
		}
		else
		{
			sMessage = Text.Get ("STR_ENERGYFULL_MESSAGEUPSELL");
		}

		UIScreen_Dialog_MessageBoxMedium.GetInstance ().Setup (sTitle, 
		                                                       sMessage,
		                                                       true, true,
		                                                       null,
		                                                       null);
		UIScreenManager.GetInstance ().ActivateScreen ("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
	}

    public void BuyPackageButtonPressed()
    {
		RefillScreenButtonEvent("BuyPackage");
		m_ScreenManager.ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);				
		m_ScreenManager.ActivateScreen("ShopSelect", EUIScreenActivate.Normal);
    }

	public void ShowSpecialOfferButtonPressed()
	{
		RefillScreenButtonEvent("SpecialOffer");
		m_ScreenManager.ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);				
		m_ScreenManager.ActivateScreen("ShopSelect", EUIScreenActivate.Normal);
	}

	static bool s_bVideoPlayingNotEnded = false;   // there is possibility to receive overawarding events, so we need to ignore such events

	public void WatchVideoButtonPressed()
	{
		if(GameData.GetInstance().GetEnergy().GetCurrentEnergy() >= GameData.GetInstance().GetEnergy().GetMaxEnergy())
		{
			DoEnergyFullPopup();
		}
		else
		{
			if(PTAdvertising.IsVideoAdvertAvailable("EnergyRefill"))
			{
				RefillScreenButtonEvent("VungleVideo");

				SoundManager.MuteTune();
				// The flags, muted music and finish delegate are set before the video is
				// displayed, so AdvertFinished finds them ready.
				s_bVideoPlayingNotEnded = true;
				m_bAdActive = true;
				PTAdvertising.SetVideoAdvertFinishedDelegate(AdvertFinished);
				PTAdvertising.DisplayVideoAdvert("EnergyRefill");
			}
		}
	}
	
	private void AdvertFinished(bool bAllowReward)
	{
		// This cleanup runs on every callback, whether or not a reward is allowed.
		m_bAdActive = false;
		SoundManager.UnMuteTune();
		PTAdvertising.ClearVideoAdvertFinishedDelegate();
		
		if(s_bVideoPlayingNotEnded)
		{
			// The static flag is cleared only when a reward is granted, so a second rewarded
			// callback for the same video lands in the else branch.
			if(bAllowReward)
			{
				s_bVideoPlayingNotEnded = false;
				
				// The old value is read before AddEnergy so RefillEvent can report the change,
				// such as 4 becoming 5.
				int iOldEnergy = GameData.GetInstance().GetEnergy().GetCurrentEnergy();
				
				GameData.GetInstance().GetEnergy().AddEnergy(1);
				GameData.GetInstance().GetEnergy().RefillEvent(iOldEnergy, "VungleVideo");
				
				string sTitle = Text.Get("STR_VIDEOADVERT_STAMINAUP").ToUpper();
				string sMessage = string.Format(Text.Get("STR_VIDEOADVERT_GAINEDSTAMINA"), 1);
				UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup(sTitle, sMessage, true, true, null, null);
				UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
				GameData.GetInstance().Save();
			}
		}
		else
		{
			UnityEngine.Debug.Log("ERROR Vungle overawarding detected and skipped!");
		}
	}
	
    public void InviteButtonPressed()
    {
		RefillScreenButtonEvent("InviteFriends");
        // If logged in, an info dialog opens and its OK callback sends the invites. Otherwise
        // Login is called with no callback, so the player has to press the button again.
        if (PTFacebook.IsLoggedIn())
        {
			//show info dialog box with default text.
			string sTitle = Text.Get("STR_INVITEFRIENDS");
			string sMessage = Text.Get("STR_INVITE3FRIENDS");
			UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup(sTitle, sMessage, true, false, InviteFriendsInfoCallback, null);
			UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
		}
        else
        {
            PTFacebook.Login(null);
        }
    }

    private void InviteFriendsInfoCallback()
    {
        PTFacebook.InviteFriends();
    }

	private void PurchaseEnergyOkCallback()
	{
		UnityEngine.Debug.Log("Energy refilled for " + Text.Currency(GameData.GetInstance().GetEnergy().GetRefillCostGold(), ECurrencyType.Gold, true));

		// The old energy is read before the refill so RefillEvent gets the value before the
		// change; gold is deducted, energy refilled, then the data is saved.
		int iOldEnergy = GameData.GetInstance().GetEnergy().GetCurrentEnergy();

		GameData.GetInstance().GetPlayerData().DecrementCurrentCurrency(ECurrencyType.Gold, GameData.GetInstance().GetEnergy().GetRefillCostGold());
		GameData.GetInstance().GetEnergy().RefillEnergy(false);

		GameData.GetInstance().GetEnergy().RefillEvent(iOldEnergy, "PaidForWithGold");

		GameData.GetInstance().Save();
	}

}
