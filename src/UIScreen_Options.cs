/*
 * Runs the options screen: the sound toggles, Facebook and Google Play sign-in buttons, support
 * links and store purchase restore. Enter forces the sign-in buttons to match the current login
 * state, and Process re-checks them every frame, changing visibility only when a state flips.
 * Restore results arrive through RestoreCompleted, and any that come in while a modal dialog is
 * open are queued in m_RestoreResults. Process then shows queued results one at a time once no
 * modal dialog is active. Leaving the screen is refused while a dialog is up or a result is still
 * queued.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIScreen_Options : UIScreen
{
	public static string GetAppVersion()
	{	
		return "Version No.";
	}

	public UIToggleLabelIcon	m_MusicToggle;
	public UIToggleLabelIcon	m_SoundToggle;

	public GameObject			m_FBConnectButton;
	public GameObject			m_FBInviteButton;
	public GameObject			m_FBLogoutButton;
	public GameObject			m_GPConnectButton;
	public GameObject			m_GPLogoutButton;

	public GameObject			m_PerformancePanel;
	public UILabel				m_WP8VersionLabel;
	public UIPanel				m_MainPanel;
	public UIPanel				m_PlayServicesPanel;

	/// <summary>
	/// Last login states seen, so the Update*Button methods only toggle buttons when the state
	/// changes.
	/// </summary>
	protected bool				m_FBLoggedIn;
	protected bool				m_GPLoggedIn;

	public UILabel				m_RestorePurchasesLabel;
	/// <summary>
	/// Pending restore results keyed by the product message string. Because it is a dictionary, the
	/// same product cannot be queued twice.
	/// </summary>
	private Dictionary<string, EPurchaseResult> m_RestoreResults;
	/// <summary>
	/// Set for five seconds after each restore press so repeated taps are ignored.
	/// </summary>
	private bool				m_BlockRestorePurchasesPress;

	private string m_creditsURL = "http://www.studio.example/GunFingerCredits.html";
	private string m_privacy_policy_URL = "http://www.studio.example/GunFingerPrivacyPolicy.html";
	private string m_supportmail = "support@studio.example";

	public override void Init()
	{
		// Keeps an existing queue if Init runs again.
		if (m_RestoreResults == null)
		{
			m_RestoreResults = new Dictionary<string,EPurchaseResult>();
		}

		if( m_WP8VersionLabel != null )
		{
    		m_WP8VersionLabel.text = GetVersionID();
            if(GameSparksSettings.PreviewBuild)
				m_WP8VersionLabel.text += " (Servers: DEV)";
            m_WP8VersionLabel.gameObject.SetActive(true);
        }
	}

	public override void Process(float fTimeStep)
	{
		UpdateFBButton(false);
		UpdateGPButton(false);

		// Shows at most one queued result per frame. ProcessRestoreResult opens a modal dialog, so
		// the next entry waits until that dialog closes. Entries come out in dictionary
		// enumeration order, which is not guaranteed to be arrival order.
		if( ! UIScreenManager.GetInstance().IsModalDialogActive() && m_RestoreResults.Count != 0 )
		{
			var enumerator = m_RestoreResults.Keys.GetEnumerator();
			enumerator.MoveNext();
			string message = enumerator.Current as string;
			EPurchaseResult result = m_RestoreResults[message];

			// Removed before processing, so OkToLeaveScreen lets the player out once the last
			// entry has been shown.
			m_RestoreResults.Remove(message);
			ProcessRestoreResult(result, message);
		}
	}

	public override void Enter() 
	{
		// Toggles start on when the matching sound is not muted.
		m_MusicToggle.startsActive = ! SoundManager.TuneMuted();
		m_SoundToggle.startsActive = ! SoundManager.SoundEffectsMuted();

		UpdateFBButton(true);
		UpdateGPButton(true);
		UpdatePerformance();
		UpdateLayout();
	}

	public void UpdateFBButton( bool bForce )
	{
		bool bNowLoggedIn = PTFacebook.IsLoggedIn();
		// Enter passes bForce so the buttons are set on the first frame even if the cached flag
		// already matches.
		if( ( m_FBLoggedIn != bNowLoggedIn ) || bForce )
		{
			NGUITools.SetActive( m_FBConnectButton, ( ! bNowLoggedIn ));
			NGUITools.SetActive(m_FBInviteButton, bNowLoggedIn);
			NGUITools.SetActive(m_FBLogoutButton, bNowLoggedIn);
			m_FBLoggedIn = bNowLoggedIn;
		}
	}

	public void UpdateGPButton( bool bForce )
	{
		bool bIsGPSignedIn = PlayGameServices.isSignedIn();
		if( ( m_GPLoggedIn != bIsGPSignedIn ) || bForce )
		{
			NGUITools.SetActive(m_GPConnectButton, ( ! bIsGPSignedIn ));
			NGUITools.SetActive(m_GPLogoutButton, (bIsGPSignedIn));
			m_GPLoggedIn = bIsGPSignedIn;
		}
	}

	public void UpdateLayout()
	{
		// must activate it otherwise getting the greatest layer doesnt work
		m_PlayServicesPanel.transform.gameObject.SetActive(true);
		m_PerformancePanel.transform.gameObject.SetActive(true);
		// Fixed offset for the main panel, applied once both side panels are active.
		m_MainPanel.transform.localPosition = new Vector3(-114f, -35f, 0f);
	}

	private void UpdatePerformance()
	{
		m_PerformancePanel.GetComponent<PerformancePanel>().InitLabels();
	}

	public override void Exit() 
	{
	}

	public void ContinueButtonPressed()
	{
		Debug.Log("UIScreen_Options.ContinueButtonPressed()");
		if( OkToLeaveScreen() )
		{
			m_ScreenManager.ActivateScreen( "MainMenu", EUIScreenActivate.Normal );
		}
	}

	public override void ButtonPressed( string strButton )
	{
		Debug.Log("UIScreen_Options.ButtonPressed( " + strButton + " )");
		if( ( OkToLeaveScreen() ))
		{
			if( (strButton == "Back") 
				|| (strButton == "HWBack") )
			{
				m_ScreenManager.ActivateScreen( "MainMenu", EUIScreenActivate.Normal );
			}
		}
	}

	private bool OkToLeaveScreen()
	{
		// Blocks leaving while any dialog, including a restore result dialog, is open.
		if( UIScreenManager.GetInstance().IsModalDialogActive() )
		{
			return false;
		}

		// wait for restore purchases returns to complete before allowing the player to leave the screen
		if(  m_RestoreResults.Count != 0 )
		{
			return false;
		}

		return true;
	}

	public void ViewCredits()
	{
            EtceteraAndroid.showWebView(m_creditsURL);
	}

	private string GetVersionID()
	{
        string strVersionID = "Not Found";

        strVersionID = AndroidVersionClass.AndroidAppVersion; // consistent with other apps

		return strVersionID;
	}

	private string GetPlayerID() 
	{
		string strPlayerId = string.Empty;
		if (PTBackEnd.IsLoggedIn())
		{
			// Appends the backend user ID to an empty string. When logged out, the text "Player
			// Not Logged In" is used instead.
			strPlayerId += PTBackEnd.GetUserID();
		}
		else
		{
			strPlayerId += "Player Not Logged In"; // When the player is not logged in, email sent to support will not include player ID
		}
		return strPlayerId;
	}

	private string CreateEmailInfoString()
	{
        UnityEngine.Debug.Log("Device Model: " + UnityEngine.SystemInfo.deviceModel);
        UnityEngine.Debug.Log("Device Name: " + UnityEngine.SystemInfo.deviceName);	

		// HTML breaks, so each one gives a blank line in the email body. The result is four
		// leading breaks, then lines like "PlayerID: Player Not Logged In<br><br>", then one final
		// break before the user's text.
		string strLineBreak = "<br><br>";

		// beginning spacing
		string strEmail = strLineBreak;
		strEmail += strLineBreak;
		strEmail += strLineBreak;
		strEmail += strLineBreak;

		// PlayerID
		strEmail += "PlayerID: " + GetPlayerID();
		strEmail += strLineBreak;

		// VersionID
		strEmail +=  "VersID: " + GetVersionID();
		strEmail += strLineBreak;

		// Device Model
		strEmail += "DeviceID: " + UnityEngine.SystemInfo.deviceModel;
		strEmail += strLineBreak;

		// Device OS
		strEmail += "DeviceOS: " + UnityEngine.SystemInfo.operatingSystem;
		strEmail += strLineBreak;

		// Spacing before user input
		strEmail += strLineBreak;

		// Do not insert any spaces, line breaks, etc beyond this point
		return strEmail;
	}
	
	/// <summary>
	/// Opens the mail composer with a localized subject, and a localized opening line followed by
	/// the device and player info block.
	/// </summary>
	public void ContactPT()
	{
		// Send email including the Player ID and version ID
		EtceteraAndroid.showEmailComposer(m_supportmail, Text.Get("STR_TELLUSWHATYOUTHINK"), Text.Get("STR_ILOVETHISGAME") + CreateEmailInfoString(), true);
	}
	
	public void RateGame()
	{
		PTRating.RateGame(true);
	}
	
	public void ViewPrivacyPolicy()
	{
        EtceteraAndroid.showWebView(m_privacy_policy_URL);
	}

	public void FBInvitePressed()
	{
		if( PTFacebook.IsLoggedIn() )
		{
			string strTitle = Text.Get("STR_INVITEFRIENDS");
			string strBody = Text.Get("STR_INVITE3FRIENDS");
			UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup( strTitle, strBody, true, false, InviteFriendsInfoCallback, null );
			UIScreenManager.GetInstance().ActivateScreen( "Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog );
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

	public void FBLogoutPressed()
	{
		PTFacebook.Logout();
	}

	public void GPConnectPressed()
	{	
		Debug.Log("Google Play Authenticate");
		// Set before signing out so the front end knows to come back to this screen after the
		// Google Play flow.
		FrontEnd.s_ReturningFromThirdParty = true;		

		// clears the current user
		PlayGameServices.signOut();

		//authenticate again to invoke flows.
		PlayGameServices.authenticate();
	}

	public void GPLogoutPressed()
	{
		Debug.Log("Google Play Sign Out");
		PlayGameServices.signOut();
	}

	private void DisableRestorePurchasesButton()
	{
		// Blocks presses and fades the label to half alpha over two seconds.
		m_BlockRestorePurchasesPress = true;
		// fade to 50% opacity
		StartCoroutine(AnimateLabelAlpha(0.5f, 2f));
	}

	private void ReenableRestorePurchasesButton()
	{
		// Clears the block and fades the label back to full alpha.
		m_BlockRestorePurchasesPress = false;
		// fade to 100% opacity ( essentially obscure the alpha )
		StartCoroutine(AnimateLabelAlpha(1, 2f));
	}

	private IEnumerator AnimateLabelAlpha(float alphaTarget, float animTime = 1f)
	{
		if(m_RestorePurchasesLabel != null)
		{
			float animTimeCounter = 0.0f;
			// On the first pass t is 0, so alpha does not change. Each later frame lerps from the
			// current alpha toward the target by the growing t, so it eases in quickly. With
			// animTime 2, t reaches 1 after about two seconds and the loop ends.
			float NormalisedTime = Mathf.Clamp01(animTimeCounter/animTime);
			while(NormalisedTime < 1.0f)
			{
				m_RestorePurchasesLabel.alpha = Mathf.Lerp(m_RestorePurchasesLabel.alpha, alphaTarget, NormalisedTime);
				animTimeCounter += Time.deltaTime;
				NormalisedTime = Mathf.Clamp01(animTimeCounter/animTime);
				yield return null;
			}
			// Snaps to the exact target, since the lerp may stop just short.
			m_RestorePurchasesLabel.alpha = alphaTarget;
		}
	}

	public void RestorePurchases()
	{
		// Prevent multiple invokations of restore when animating
		if (m_BlockRestorePurchasesPress) return;

		// Disable Restore Purchases button ( for 5 seconds ) and gray out the button ( heh fade to 50% opacity )
		DisableRestorePurchasesButton();
		// Invoked by method name string, so renaming ReenableRestorePurchasesButton would stop the
		// re-enable without any compile error.
		Invoke("ReenableRestorePurchasesButton", 5f);

		// The block and fade already run even when the device is offline, so the button still
		// stays locked for five seconds.
		if( ! PTInternet.IsConnected() )
		{
			// Want to inform user that there is no internet connection and not to try to contact the app store.
			string strHeader = Text.Get("STR_NETWORKUNAVAILABLE").ToUpper();
			string strBody = Text.Get("STR_NETWORKUNAVAILABLE_APPSTORE");
			UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup( strHeader, strBody, true, true, null, null );
			UIScreenManager.GetInstance().ActivateScreen( "Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog );
			return;
		}
		if( PTInAppPurchasing.StoreIsReachable() )
		{
			// A false return means the restore could not start. Otherwise RestoreCompleted is
			// called later with the result for each product.
			if( ! PTInAppPurchasing.RestoreCompletedTransactions( RestoreCompleted ) )
			{
				// Inform the user that the store could not be contacted.
				string strHeader = Text.Get("STR_STOREERROR").ToUpper();
				string strBody = Text.Get("STR_COULDNT_CONNECT");
				UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup( strHeader, strBody, true, true, null, null );
				UIScreenManager.GetInstance().ActivateScreen( "Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog );
			}
		}
		else
		{
			// Inform the user that the store could not be reached.
			string strHeader = Text.Get("STR_STOREERROR").ToUpper();
			string strBody = Text.Get("STR_COULDNT_CONNECT");
			UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup( strHeader, strBody, true, true, null, null );
			UIScreenManager.GetInstance().ActivateScreen( "Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog );
		}
	}

	private void RestoreCompleted( EPurchaseResult result, string strMessage )
	{
		Debug.Log("UIScreen_Options.RestoreCompleted( " + result + ", " + strMessage + " )");

		// If there's a modal dialog active, then queue this for handling at a later time
		if(  UIScreenManager.GetInstance().IsModalDialogActive() )
		{
			Debug.Log("UIScreen_Options.RestoreCompleted() - add item to dict");
			// Dictionary.Add below throws if the key already exists, so a product reported twice
			// while a dialog is open raises an exception.
			DebugUtil.Assert(! m_RestoreResults.ContainsKey(strMessage), "UIScreen_Options.RestoreCompleted() - ERROR : Purchase restored multiple times");
			m_RestoreResults.Add(strMessage, result);
		}
		else
		{
			ProcessRestoreResult(result, strMessage);
		}
	}

	private void ProcessRestoreResult( EPurchaseResult result, string message )
	{
		Debug.Log("UIScreen_Options.ProcessRestoreResult( " + result + ", " + message + " )");
		// Callers reach this only when no modal dialog is open, because this method opens one.
		DebugUtil.Assert(! UIScreenManager.GetInstance().IsModalDialogActive(), "UIScreen_Option.ProcessRestoreResult() - ERROR: modal dialog active unexpectedly");

		string strHeader = null;
		string strBody = null;

		switch( result )
		{
		// Failed and Cancelled show the same message. Any other result value shows nothing and is
		// dropped.
		case EPurchaseResult.Failed:
		case EPurchaseResult.Cancelled:

			strHeader = Text.Get("STR_RESTOREFAILEDTITLE").ToUpper();
			strBody = Text.Get("STR_SINGLERESTOREFAILEDMESSAGE");
			UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup( strHeader, strBody, true, true, null, null );
			UIScreenManager.GetInstance().ActivateScreen( "Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog );
			break;

		case EPurchaseResult.Succeeded:
			{
				// The message doubles as the product identifier. It is used for the title lookup
				// and for recording the purchase.
				string productName = PTInAppPurchasing.GetProductTitle(message);

				strHeader = Text.Get("STR_RESTORESUCCEEDEDTITLE").ToUpper();
				strBody = Text.Get("STR_RESTORESUCCEEDEDMESSAGE") + productName;
				UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup( strHeader, strBody, true, true, null, null );
				UIScreenManager.GetInstance().ActivateScreen( "Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog );
				
                // Grants the restored purchase and saves straight away, so the grant persists even
                // if the app closes while the dialog is open.
                GameData.GetInstance().PurchaseMade(message, true);
                GameData.GetInstance().Save();
				break;
			}
		}
	}
	
	public void ClearSaveCallback()
	{
		GameData.GetInstance().ClearSave();
	}

	public void MuteMusic()
	{
		// Flips the music mute state. The toggle's visual state is only set again from
		// SoundManager on Enter.
		if (! SoundManager.TuneMuted() )
		{
			SoundManager.MuteTune();	
		}
		else
		{
			SoundManager.UnMuteTune();
		}
	}
	
	public void MuteSound()
	{
		if (! SoundManager.SoundEffectsMuted() )
		{
			SoundManager.MuteSoundEffects();	
		}
		else
		{
			SoundManager.UnMuteSoundEffects();
		}
	}
}
