using UnityEngine;
using System.Collections.Generic;
using System.IO;

using System;

public class PTGPGServicesManager {

    bool m_Initialised;
    bool m_bAuthenticationAttempted = false;
    static string s_LastAction;

    public PTGPGServicesManager() {
    }

    static PTGPGServicesManager s_Instance = null;

    public static PTGPGServicesManager GetInstance() {
        
        if (s_Instance == null) {
            s_Instance = new PTGPGServicesManager();
        }
        return s_Instance;
    }

    //Public interface
    public void Initialise() {

        // Runs once, and only on compatible devices. Elsewhere m_Initialised stays false, so every
        // Authenticate call tries Initialise again and returns.
        if (!m_Initialised && PerformanceManager.DeviceIsCompatible())  {
            PlayGameServices.setAchievementToastSettings(GPGToastPlacement.Bottom, 10);
            PlayGameServices.enableDebugLog(true);
            EnableEventListeners();
            m_Initialised = true;

            // After any cancelled sign-in, startup never signs in on its own again; only
            // Authenticate(true) does. The flag is written in playerFailedToAuthenticate.
            if(GameData.LoadBool("PlayGameServices.HasEverCancelledLogIn", false) == false ) {
                Authenticate(false);
                m_bAuthenticationAttempted = true;
            } else {
                Debug.Log("PTGPGServicesManager.Initialise() NOT AUTHENTICATING (HasEverCancelledLogIn=true)");
                m_bAuthenticationAttempted = false;
            }
        }
    }
	
	void EnableEventListeners() {
		// Subscribed only from Initialise, behind the m_Initialised guard, so each handler is
		// attached once.
		GPGManager.loadPlayerCompletedEvent += playerDataLoaded;
		GPGManager.authenticationSucceededEvent += playerAuthenticated;
		GPGManager.authenticationFailedEvent += playerFailedToAuthenticate;
		GPGManager.userSignedOutEvent += playerLoggedOut;
		GPGManager.profileImageLoadedAtPathEvent += profilePhotoLoaded;
	}
	
	void OnDestroy() {
		GPGManager.loadPlayerCompletedEvent -= playerDataLoaded;
		GPGManager.authenticationSucceededEvent -= playerAuthenticated;
		GPGManager.authenticationFailedEvent -= playerFailedToAuthenticate;
		GPGManager.userSignedOutEvent -= playerLoggedOut;
		GPGManager.profileImageLoadedAtPathEvent -= profilePhotoLoaded;
	}
	
	public void Authenticate( bool force = false ) {

        //Special case: when called before initialisation (e.g. after the app has been in the background), initialise instead;
        //a forced request still authenticates when initialising did not
        if (m_Initialised == false) {
            Initialise();
            // Stops on an unforced call, a failed initialise, or when Initialise has already
            // started a sign-in, so authenticate() is never requested twice in a row.
            if (!force || !m_Initialised || m_bAuthenticationAttempted) {
                return;
            }
        }

		Debug.Log("PTGPGServicesManager.Authenticate()");
		
        // Without force there is one attempt per session: the startup attempt or either callback
        // sets m_bAuthenticationAttempted, after which unforced calls do nothing even while signed
        // out.
        if ((!IsAuthenticated() && m_bAuthenticationAttempted == false) || force) {
            Debug.Log("PTGPGServicesManager.Authenticate() - not authenticated, trying to authenticate");

            // Tags the S_Connection analytics event logged by the result callbacks.
            s_LastAction = "Authenticate";
            FrontEnd.s_ReturningFromThirdParty = true;
            PlayGameServices.authenticate();
		}
	}

   
    public bool AuthenticationAttempted()
    {
        return m_bAuthenticationAttempted;
    }

    public bool IsAuthenticated()
    {
        return PlayGameServices.isSignedIn();
    }

    public bool IsInitialized()
    {
        return m_Initialised;
    }

	void playerAuthenticated( string userID )
	{
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add( "Service", "GPGServices" );
        dictionary.Add( "Action", s_LastAction );
        dictionary.Add( "Result", "Success" );

        UIScreen screen = UIScreenManager.GetInstance().GetCurrentScreen();
		dictionary.Add( "UIScreen", screen != null ? screen.GetName() : "Null" );

		PTAnalytics.LogEventWithParameters( "S_Connection", dictionary );

		// Later callbacks are tagged "LoadInfos", so a failure arriving after a success reports
		// that action.
		s_LastAction = "LoadInfos";
		GPGPlayerInfo localPlayerInfo = PlayGameServices.getLocalPlayerInfo();
		// avatarUri can be null, and the image is only requested on Android.
		if( Application.platform == RuntimePlatform.Android && localPlayerInfo.avatarUri != null)
		{	
			// load the profile image; this will invoke the profileImageLoadedAtPath event on success
			PlayGameServices.loadProfileImageForUri(localPlayerInfo.avatarUri);		
		}
		
		m_bAuthenticationAttempted = true;

        // Call switch to immersive mode code because we seem to be losing it after login
        EtceteraAndroid.enableImmersiveMode(true);
	}
	
	void playerFailedToAuthenticate( string error )
	{
        // Only errors containing "cancelled" are remembered. Other failures still allow automatic
        // sign-in at the next start.
        if (error!=null && error.Contains("cancelled")) {
            GameData.SaveBool("PlayGameServices.HasEverCancelledLogIn", true);
        } 

        Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add( "Service", "GPGServices" );
        dictionary.Add( "Action", s_LastAction );
        dictionary.Add( "Result", "Failed" );

        UIScreen screen = UIScreenManager.GetInstance().GetCurrentScreen();
		dictionary.Add( "UIScreen", screen != null ? screen.GetName() : "Null" );

		PTAnalytics.LogEventWithParameters( "S_Connection", dictionary );

		// A failure also counts as attempted, so unforced Authenticate calls stop retrying.
		m_bAuthenticationAttempted = true;

        // Call switch to immersive mode code because we seem to be losing it after a cancel
        EtceteraAndroid.enableImmersiveMode(true);
	}

	void playerLoggedOut() {
        Debug.Log( "PTGameCenterManager.playerLoggedOut()" );

        // Call switch to immersive mode code because we seem to be losing it after logout
        EtceteraAndroid.enableImmersiveMode(true);
	}
	
	void playerDataLoaded(GPGPlayerInfo playerInfo, string errorString) {
		Debug.Log("PTGPGServicesManager.playerDataLoaded");

        // Call switch to immersive mode code because we seem to be losing it after login
        EtceteraAndroid.enableImmersiveMode(true);
	}
	
	void profilePhotoLoaded( string path ) {
		Debug.Log( "PTGameCenterManager.profilePhotoLoaded() Path: " + path );
	}


   }
