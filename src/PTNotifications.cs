/*
 * Handles Android push and local notifications. The component persists across scenes and starts
 * remote push registration when it starts; on success, the device token is sent to the back end
 * and cached in player prefs. An optional custom pre-permission alert can come before that
 * registration, at most once per run. Registration and alert handlers subscribe before their
 * request and unsubscribe themselves once it resolves. Local reminders are identified by a hash of
 * their info key, so the same key cancels them. On pause, the timed reminders are cancelled and
 * rescheduled, and achievements and game data are saved while the save is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.CompilerServices;

public class PTNotifications : MonoBehaviour
{
  /// <summary>
  /// Player prefs key under which the last successfully registered device token is stored.
  /// </summary>
  static string strPrefDeviceTokenCache = "DeviceTokenCache";

  /// <summary>
  /// Static, so the pre-permission flow in RegisterForRemoteNotificationsBravaDex runs at most once
  /// per app run, not once per scene.
  /// </summary>
  static private bool CheckThisSession = false;

  /// <summary>
  /// These labels are both shown on the custom alert and compared with the clicked button's text in
  /// alertButtonClickedEvent, so changing one changes both.
  /// </summary>
  static string strButtonAccept = "OK";
  static string strButtonDecline = "Don't Allow";
  
  /// <summary>
  /// Has an empty body, so every message passed here is discarded.
  /// </summary>
  public static void Log(string strString = "")
  {
  }
  
  // Use this for initialization
  void Start()
  {
    // Keeps this component alive across scene loads so OnApplicationPause keeps firing;
    // registration is forced on every start regardless of the cache.
    DontDestroyOnLoad(transform.gameObject);
    
    RegisterForRemoteNotificationsOfficial(true);
  }

  public static bool NewerThanIOS8()
  {
    bool bRet = false;
    string str = SystemInfo.operatingSystem;
    str = str.ToLower();
    
    if (!string.IsNullOrEmpty(str))
    {
      if (str.Contains("iphone os"))
      {
        PTVersionNumber ivn = new PTVersionNumber(8, 0, 0, 0, false);
        PTVersionNumber cvn = PTVersionNumber.ConvertFromString(str);
        
        if (cvn > ivn || cvn == ivn)
        {
            bRet = true;
        }
      }
    }
    
    return bRet;
  }

  public static void RegisterForRemoteNotificationsOfficial(bool forceRequest = false)
  {
    // Cache the existing device token. If it's null, then force the check
    if (!string.IsNullOrEmpty(GetCachedDeviceToken()) || forceRequest)
    {
      // Handlers are attached before the register call so the result event is not missed; each
      // handler detaches both on completion.
      GoogleCloudMessagingManager.registrationSucceededEvent += remoteRegistrationSucceededEvent;
      GoogleCloudMessagingManager.registrationFailedEvent += remoteRegistrationFailedEvent;

      GoogleCloudMessaging.register("YOUR_GCM_PROJECT_NUMBER");
      Debug.Log("*** Register Call");
    }
  }

  static private void remoteRegistrationSucceededEvent(string deviceToken)
  {
    Debug.Log(string.Format("remoteRegistrationSucceeded with deviceToken: {0}", deviceToken));

    // The back end is told about the token before it is cached, and the cache is written only on
    // success.
    PTBackEnd.GameSparksPushRegistrationRequest(deviceToken);

    // Remove these listeners as we have what we need
    GoogleCloudMessagingManager.registrationSucceededEvent -= remoteRegistrationSucceededEvent;
    GoogleCloudMessagingManager.registrationFailedEvent -= remoteRegistrationFailedEvent;

    // Store the token in the cache
    SetCachedDeviceToken(deviceToken);
  }

  static private void remoteRegistrationFailedEvent(string error)
  {
    // Failure only logs and detaches; nothing is cached, so a later unforced call still depends on
    // an earlier cached token.
    Log ("remoteRegistrationFailed : " + error);
    
    // Remove these listeners as we have what we need
    GoogleCloudMessagingManager.registrationFailedEvent -= remoteRegistrationFailedEvent;
    GoogleCloudMessagingManager.registrationSucceededEvent -= remoteRegistrationSucceededEvent;
  }

  // Shows a custom pre-permission pop-up before the official push registration
  public static void RegisterForRemoteNotificationsBravaDex(string messageTitle, string messageBody)
  {
    if (!CheckThisSession)
    {
      // Players whose first-played version predates the popup version, or who already have a
      // token, skip the custom alert and go straight to official registration.
      if (WouldHaveBeenPresentedWithPopUp() || !string.IsNullOrEmpty(GetCachedDeviceToken()))
      {
        // Present the official view
        RegisterForRemoteNotificationsOfficial(true);
        CheckThisSession = true;
        
      }
      else if (string.IsNullOrEmpty(GetCachedDeviceToken()))
      {
        EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;

        string[] buttons = new string[] { strButtonDecline, strButtonAccept };
        // The accept label is passed as the positive button and the decline label as the negative
        // one.
        EtceteraAndroid.showAlert(messageTitle, messageBody, buttons[1], buttons[0]);
        
        CheckThisSession = true;
      }
    }
  }

  static bool WouldHaveBeenPresentedWithPopUp()
  {
    // With no recorded first-played version, vn stays equal to firstPopupVersion, so the result is
    // false.
    bool bWouldDisplay = true;
    PTVersionNumber firstPopupVersion = new PTVersionNumber(1, 4, 0, 0, false);
    
    string versionFirstPlayed = GameData.GetInstance().GetVersionFirstPlayed();
    PTVersionNumber vn = firstPopupVersion;
    
    if (!string.IsNullOrEmpty(versionFirstPlayed))
    {
      vn = PTVersionNumber.ConvertFromString(versionFirstPlayed);
    }
      
      Debug.Log("!!! Current version number = " + PTVersionNumber.GetCurrentVersionNumberStr());
      Debug.Log("!!! First version number = " + vn.ToString());
    
    if (vn > firstPopupVersion || vn == firstPopupVersion)
    {
      bWouldDisplay = false;
    }
    
    return bWouldDisplay;
  }

  static void alertButtonClickedEvent(string text)
  {
    Log("Cutstom push notiification alert button clicked: " + text);

    // Only accept triggers registration; decline does nothing, but both paths detach the handler
    // so one alert yields one response.
    if (text == strButtonAccept)
    {      
      RegisterForRemoteNotificationsOfficial(true);
    }
    else if (text == strButtonDecline)
    {
    }

    EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
  }
  
  public static string CleanDeviceToken(byte[] deviceToken)
  {
    string ct = string.Empty;
    
    if (deviceToken != null)
    {
      // BitConverter gives upper-case hex pairs joined by dashes; the string overload lowercases
      // and strips them, e.g. bytes 0xAB, 0x01 become "ab01".
      ct = BitConverter.ToString(deviceToken);
      ct = CleanDeviceToken(ct);
    }
    
    return ct;
  }

  public static string CleanDeviceToken(string deviceToken)
  {
    string ct = string.Empty;
    
    if (!string.IsNullOrEmpty(deviceToken))
    {
      ct = deviceToken.ToLower().Replace("-", string.Empty);
    }
    
    return ct;
  }

  public static string GetCachedDeviceToken()
  {
    string result = string.Empty;

    // Returns the empty string when no token has ever been cached.
    result = PlayerPrefs.GetString(strPrefDeviceTokenCache, result);
    
    return result;
  }

  public static void SetCachedDeviceToken(string deviceToken)
  {
    PlayerPrefs.SetString(strPrefDeviceTokenCache, deviceToken);
  }
  
  public static bool ShouldShowPushPopup()
  {
    bool bShow = true;
    string psnPlatform = string.Empty;
    
    // If the device has a token OR this device is on the PSN platform, do not show the pop-up
    if (!string.IsNullOrEmpty(GetCachedDeviceToken()) || !string.IsNullOrEmpty(psnPlatform))
    {
      bShow = false;
    }

    return bShow;
  }
    
  public static void CreateNotification (string alertTitle, string alertSubText, DateTime fireDate, Dictionary<string,string> infoDict, string tickerText = null)
	{
  // Only the first dictionary entry is read: the notification ID is the key's hash, or the value's
  // hash when the key is "DeliveryID", matching how CancelLocalNotification computes it.
  int iHash = 0;

  foreach (string key in infoDict.Keys) // only 1 anyhow
  {
    iHash = key.GetHashCode();
    if (key == "DeliveryID" && infoDict[key] != null)  iHash = infoDict[key].GetHashCode();
    break; 
  }
  
  TimeSpan tsTimeToNotification = fireDate - System.DateTime.Now;
  
  // Fire times one second or less away, or in the past, are silently skipped; otherwise the delay
  // is converted to whole seconds.
  if (tsTimeToNotification.TotalSeconds > 1)
  {
    int secs =  System.Convert.ToInt32(tsTimeToNotification.TotalSeconds);
    EtceteraAndroid.scheduleNotification(secs, alertTitle, alertSubText, tickerText, null, iHash);
  }

	}
 
 
  public static int CancelLocalNotification(string strKey = null, string strValue = null)
  {
		DebugUtil.Assert (strKey != null, "not enough information passed in!");
		
		int iCancelled = 0;

    // Hashes the same way CreateNotification does, so passing the same key cancels the
    // notification created with it.
    string lookat = strKey;
    if (lookat == "DeliveryID" && strValue != null) lookat = strValue;
    int iHash = lookat.GetHashCode();
    
    EtceteraAndroid.cancelNotification(iHash);
    
    return iCancelled;
  }
  
  // Update is called once per frame
  void Update()
  {
  
  }

	void OnApplicationPause(bool bPaused)
	{
		if (bPaused)
		{
    UpdateGunFingerTimedCallbacks();
		}
	  
 	  // Saving happens on both pause and resume whenever the save is not out of date, not only
 	  // when pausing.
 	  if (GameData.GetInstance().IsSaveOutOfDate() == false)
 	  {
 	  	PTAchievements.GetInstance().Save(); // the achievements (loaded from the save if not yet), then GameData.Save()
 	  	GameData.ConfirmSave();
 	  }
	
	}

  public static void ProcessLocalNotifications()
  {
    
  }
  
  public static bool ProcessRemoteNotifications()
  {
    bool bAccepted = false;

    return bAccepted;
  }

  
  static void ClearLocalNotifications()
  {
    EtceteraAndroid.cancelAllNotifications();
  }

  void PrintAll()
  {
  
  }

  void UpdateGunFingerTimedCallbacks()
  {
    // Cancelling each keyed reminder before recreating it keeps at most one pending copy per key
    // after repeated pauses.
    CancelLocalNotification("48HR_Callback");
    CancelLocalNotification("1Week_Callback");

    CancelLocalNotification("DealRemind");
    CancelLocalNotification("DealExpiring");

    CreateGunFinger48HrNotification();
    CreateGunFinger1WeekNotification();

    CreateGunFingerDealNotifications();
  }

  void CreateGunFinger48HrNotification()
  {
    System.DateTime newTime = System.DateTime.Now;
    newTime = newTime.AddDays(2.0);

    Dictionary<string, string> infoDict = new Dictionary<string, string>();
    infoDict["48HR_Callback"] = newTime.ToString();

    // Random.Range with integers excludes the upper bound, so this picks ticker variant 1, 2 or 3.
    int variation = UnityEngine.Random.Range(1, 4);
    string strTickerText = string.Format ("STR_NOTIFICATION_48HRS{0}", variation);
    
    CreateNotification(Text.Get("STR_NOTIFICATION_AN_48HRS_T"), Text.Get("STR_NOTIFICATION_AN_48HRS_B"), newTime, infoDict, Text.Get(strTickerText));
  }

  void CreateGunFinger1WeekNotification()
  {
    System.DateTime newTime = System.DateTime.Now;
    newTime = newTime.AddDays(7.0);

    Dictionary<string, string> infoDict = new Dictionary<string, string>();
    infoDict["1Week_Callback"] = newTime.ToString();
    
    // Picks ticker variant 1 or 2, since the upper bound is exclusive.
    int variation = UnityEngine.Random.Range(1, 3);
    string strTickerText = string.Format ("STR_NOTIFICATION_1WEEK{0}", variation);

    CreateNotification(Text.Get("STR_NOTIFICATION_AN_1WEEK_T"), Text.Get("STR_NOTIFICATION_AN_1WEEK_B"), newTime, infoDict, Text.Get(strTickerText));
  }

  void CreateGunFingerDealNotifications()
  {
    IAPDealItem deal = PTInAppPurchasing.GetAvailableDeal();

    if (deal != null)
    {
      // Deal reminders fire four hours and one hour before expiry, each scheduled only if that
      // moment is still in the future.
      var fourHours = TimeSpan.FromHours(4.0);
      var remindTime = TimeSpan.FromHours(1.0);
      System.DateTime newTimeAbsolute = System.DateTime.Now;

      // If the deal reports no expiry time, no deal notifications are created.
      if (deal.GetExpiryTime(out newTimeAbsolute))
      {
        System.DateTime newTime = newTimeAbsolute - fourHours;
        if(newTime > System.DateTime.Now)
        {
          Dictionary<string, string> infoDict = new Dictionary<string, string>();
          infoDict["DealRemind"] = newTime.ToString();

          CreateNotification(Text.Get("STR_NOTIFICATION_AN_DEALREMIND_T"), Text.Get("STR_NOTIFICATION_AN_DEALREMIND_B"), newTime, infoDict, Text.Get("STR_NOTIFICATION_DEALREMINDTITLE"));
        }

        newTime = newTimeAbsolute - remindTime;
        if(newTime > System.DateTime.Now)
        {

          Dictionary<string, string> infoDict = new Dictionary<string, string>();
          infoDict["DealExpiring"] = newTime.ToString();

          CreateNotification(Text.Get("STR_NOTIFICATION_AN_DEALEXPIRING_T"), Text.Get("STR_NOTIFICATION_AN_DEALEXPIRING_B"), newTime, infoDict, Text.Get("STR_NOTIFICATION_DEALEXPIRINGTITLE"));
        }
      } 
    }
  }
}
