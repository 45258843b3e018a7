/*
 * Runs a persistent object whose Update drives the back end each frame while it is available. It
 * logs in by device, or with a Facebook token when the player is logged in there, and retries a
 * failed login after an interval. Once logged in, it ticks friends, rewards and the co-op
 * challenge refresh. UpdateBackEndSupported lets the server settings decide whether the back end
 * is usable at all, and losing support logs the player out. A login also sets the server time
 * offset and sends any push token that arrived before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using GameSparks;

// The game's back end (GameSparks): switched on by the server settings, logs the player in (through Facebook when
// connected, else by device), keeps the server time, and drives the friends list and the online rewards.
public class PTBackEnd : MonoBehaviour
{
	public enum ERefreshInterval
	{
		FriendsList,
		AvatarRequest,
		Rewards,
		RewardsFrequent,
		LoginRetry,
		CoopChallenge
	}

	public enum GameSparksActivationStatus
	{
		NotActivated,
		Activated,
		Blocked_FromUpdate,
		Blocked_FromProgress
	}

	// The back end's view of UTC: the device clock corrected by the offset the server reported at login.
	public class SyncedTime
	{
		/// <summary>
		/// The offset is the server time minus device UTC at login. Example: device UTC 10:00:00
		/// and server 10:00:05 give +5 s, so later reads run 5 s ahead of the device.
		/// </summary>
		public TimeSpan m_tsOffset = TimeSpan.Zero;
		/// <summary>
		/// Set true only after a server time was parsed at login; LogOut leaves this flag and the
		/// offset as they are.
		/// </summary>
		public bool m_bValid = false;

		public DateTime GetCurrentSyncedUTCTime()
		{
			return DateTime.UtcNow + m_tsOffset;
		}
	}

	private static PTBackEnd s_Instance = null;

	private static bool s_bEnabled = false;
	private static bool s_bBlockedForUpdate = false;
	private static bool s_bLoggedIn = false;
	private static bool s_bAuthenticating = false;
	private static bool s_bUsingFacebook = false;
	private static string s_strUserID = string.Empty;
	private static string s_strDisplayName = string.Empty;
	private static string s_strPendingPushToken = null;
	private static DateTime s_dtNextLoginAttempt = DateTime.MinValue;
	private static DateTime s_dtNextCoopRefresh = DateTime.MinValue;
	private static SyncedTime s_Time = new SyncedTime();
	private static PTBackEndFriends s_Friends = new PTBackEndFriends();
	private static PTBackEndRewards s_Rewards = new PTBackEndRewards();

	public static void Initialise()
	{
		if (s_Instance == null)
		{
			GameObject backEnd = new GameObject("[PTBackEnd]");
			s_Instance = backEnd.AddComponent<PTBackEnd>();
			// Kept across scene loads so its Update keeps running; the script listener is set
			// again on every call.
			DontDestroyOnLoad(backEnd);
		}
		GameSparksApi.ScriptMessageListener = OnScriptMessage;
	}

	// Called after every server settings download (and by the dev menu): the back end is used only when the settings
	// enable it and this version is not older than the minimum they ask for.
	public static void UpdateBackEndSupported(bool bFirstDownload)
	{
		PTServerSettings settings = PTServerSettings.GetInstance();
		// No downloaded settings means disabled; with settings, a missing flag means enabled.
		s_bEnabled = settings.HasSettings() && settings.GetBool("GameSparks.Enabled", true);
		PTVersionNumber current = PTVersionNumber.GetCurrentVersionNumber();
		// The minimum defaults to the current version, so a missing setting never blocks.
		PTVersionNumber minimum = settings.GetVersionNumber("GameSparks.MinimumVersion", current);
		// Blocked only when the back end is enabled, the current version is known, and the minimum
		// is newer.
		s_bBlockedForUpdate = s_bEnabled && !current.NotSet() && minimum > current;
		if (!IsSupported() && s_bLoggedIn)
		{
			LogOut();
		}
		Initialise();
	}

	public static GameSparksActivationStatus GetGameSparksActivationStatus()
	{
		// Checked in this order, so a disabled back end reports NotActivated even when it is also
		// blocked or locked out.
		if (!s_bEnabled)
		{
			return GameSparksActivationStatus.NotActivated;
		}
		if (s_bBlockedForUpdate)
		{
			return GameSparksActivationStatus.Blocked_FromUpdate;
		}
		if (GameDataPlayer.IsLockedOut(EPlayerLockouts.OnlineChallenges))
		{
			return GameSparksActivationStatus.Blocked_FromProgress;
		}
		return GameSparksActivationStatus.Activated;
	}

	public static bool IsSupported()
	{
		return GetGameSparksActivationStatus() == GameSparksActivationStatus.Activated;
	}

	public static bool IsAvailable()
	{
		return IsSupported() && GameSparksApi.Available();
	}

	public static bool IsLoggedIn()
	{
		// Also requires support, so a login made before support was lost reads as logged out.
		return s_bLoggedIn && IsSupported();
	}

	public static bool IsUsingFacebook()
	{
		return s_bUsingFacebook;
	}

	public static bool IsSyncedTimeValid()
	{
		return s_Time.m_bValid;
	}

	public static SyncedTime GetTime()
	{
		return s_Time;
	}

	public static string GetUserID()
	{
		return s_strUserID;
	}

	public static string GetUserDisplayName()
	{
		return s_strDisplayName;
	}

	public static string GetUserFacebookID()
	{
		return s_bUsingFacebook ? PTFacebook.GetUserId() : string.Empty;
	}

	public static string GetUserGameCenterID()
	{
		return string.Empty;
	}

	public static PTBackEndFriends GetFriends()
	{
		return s_Friends;
	}

	public static PTBackEndRewards GetRewards()
	{
		return s_Rewards;
	}

	public static TimeSpan GetRefreshInterval(ERefreshInterval eInterval)
	{
		TimeSpan tsDefault;
		switch (eInterval)
		{
			case ERefreshInterval.FriendsList:		tsDefault = new TimeSpan(0, 5, 0); break;
			case ERefreshInterval.AvatarRequest:	tsDefault = new TimeSpan(0, 0, 30); break;
			case ERefreshInterval.Rewards:			tsDefault = new TimeSpan(0, 5, 0); break;
			case ERefreshInterval.RewardsFrequent:	tsDefault = new TimeSpan(0, 0, 30); break;
			case ERefreshInterval.CoopChallenge:	tsDefault = new TimeSpan(0, 5, 0); break;
			default:								tsDefault = new TimeSpan(0, 1, 0); break;
		}
		// The settings key is the enum name, for example BackEnd.RefreshInterval.Rewards;
		// LoginRetry has no case and gets one minute.
		return PTServerSettings.GetInstance().GetTimeSpan("BackEnd.RefreshInterval." + eInterval, tsDefault);
	}

	public static Texture2D GetDefaultAvatar(int iDefaultAvatar)
	{
		return Resources.Load("Avatars/DefaultAvatar_" + iDefaultAvatar) as Texture2D;
	}

	public static void DisplayNotificationPopups()
	{
		s_Friends.DisplayScoreBeatenPopups();
	}

	public static void GameSparksPushRegistrationRequest(string strDeviceToken)
	{
		// Stored as pending first and cleared only when sent; when not logged in, OnAuthenticated
		// sends it after the next successful login.
		s_strPendingPushToken = strDeviceToken;
		if (IsLoggedIn())
		{
			s_strPendingPushToken = null;
			GameSparksApi.logEventRequest("PushRegistration").addParameter("deviceOS", "ANDROID").addParameter("pushId", strDeviceToken).sendAsync(null);
		}
	}

	private static void LogOut()
	{
		s_bLoggedIn = false;
		s_bUsingFacebook = false;
		s_strUserID = string.Empty;
		s_strDisplayName = string.Empty;
	}

	// Device authentication, or Facebook connect when the player is logged in to Facebook.
	private static void Authenticate()
	{
		// Stops Update from starting another request until OnAuthenticated runs.
		s_bAuthenticating = true;
		bool bFacebook = PTFacebook.IsLoggedIn();
		GameSparksSender request;
		if (bFacebook)
		{
			request = GameSparksApi.logEventRequest("FacebookConnect").addParameter("accessToken", PTFacebookInterface.GetInstance().GetAccessToken());
		}
		else
		{
			request = GameSparksApi.logEventRequest("DeviceAuthentication").addParameter("deviceId", SystemInfo.deviceUniqueIdentifier).addParameter("deviceOS", "ANDROID");
		}
		// bFacebook is captured when the request is sent, so the reply is recorded against the
		// method actually used, even if the Facebook state changes before it arrives.
		request.sendAsync(delegate(IDictionary<string, object> response) { OnAuthenticated(response, bFacebook); });
	}

	private static void OnAuthenticated(IDictionary<string, object> response, bool bFacebook)
	{
		s_bAuthenticating = false;
		// An error or a missing userId counts as a failure, and the next attempt waits for the
		// LoginRetry interval.
		if (response.ContainsKey("error") || !response.ContainsKey("userId"))
		{
			LogOut();
			s_dtNextLoginAttempt = DateTime.Now + GetRefreshInterval(ERefreshInterval.LoginRetry);
			return;
		}

		// Set before the pending push token is resent below, because
		// GameSparksPushRegistrationRequest sends only when IsLoggedIn is true.
		s_bLoggedIn = true;
		s_bUsingFacebook = bFacebook;
		s_strUserID = PTBackEndUtil.GetString(response, "userId", string.Empty);
		s_strDisplayName = PTBackEndUtil.GetString(response, "displayName", string.Empty);

		IDictionary<string, object> data = response.ContainsKey("scriptData") ? response["scriptData"] as IDictionary<string, object> : null;
		DateTime dtServer;
		// Parsed in the invariant culture as UTC; if the value is missing or unparseable, the
		// previous offset and valid flag stay.
		if (data != null && DateTime.TryParse(PTBackEndUtil.GetString(data, "serverTime", string.Empty), CultureInfo.InvariantCulture,
			DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out dtServer))
		{
			s_Time.m_tsOffset = dtServer - DateTime.UtcNow;
			s_Time.m_bValid = true;
		}

		// A new login forces a friends refresh, marks rewards for update, and resets the co-op
		// timer so that Update requests the challenge on its next frame.
		s_Friends.RefreshFriendsList(true);
		s_Rewards.MarkForUpdate();
		s_dtNextCoopRefresh = DateTime.MinValue;
		if (s_strPendingPushToken != null)
		{
			GameSparksPushRegistrationRequest(s_strPendingPushToken);
		}
	}

	// The current co-op (global) challenge: {"scriptData": {"coopChallenge": {type, description, start, end, target, progress}}}.
	private static void RequestCoopChallenge()
	{
		// The next refresh is scheduled before sending, so Update doesn't resend every frame while
		// the reply is pending; a reply without a coopChallenge dictionary is ignored.
		s_dtNextCoopRefresh = DateTime.Now + GetRefreshInterval(ERefreshInterval.CoopChallenge);
		GameSparksApi.logEventRequest("GetCoopChallenge").sendAsync(delegate(IDictionary<string, object> response)
		{
			IDictionary<string, object> data = response.ContainsKey("scriptData") ? response["scriptData"] as IDictionary<string, object> : null;
			if (data != null && data.ContainsKey("coopChallenge") && data["coopChallenge"] is IDictionary<string, object>)
			{
				GameData.GetInstance().GetCoopData().ParseChallengeInfo((IDictionary<string, object>)data["coopChallenge"]);
			}
		});
	}

	// Server push: {"extCode": "ScoreBeaten", "data": {"friendId": ..., "challenge": ...}}.
	private static void OnScriptMessage(IDictionary<string, object> message)
	{
		IDictionary<string, object> data = message.ContainsKey("data") ? message["data"] as IDictionary<string, object> : null;
		// Any other extCode, or a message without a data dictionary, is ignored.
		if (data != null && PTBackEndUtil.GetString(message, "extCode", string.Empty) == "ScoreBeaten")
		{
			s_Friends.SetScoreBeat(PTBackEndUtil.GetString(data, "friendId", string.Empty), PTBackEndUtil.GetString(data, "challenge", null));
		}
	}

	void Update()
	{
		if (!IsAvailable())
		{
			return;
		}

		// A device login re-authenticates as soon as a Facebook login appears, skipping the retry
		// wait.
		bool bFacebookChanged = s_bLoggedIn && !s_bUsingFacebook && PTFacebook.IsLoggedIn();
		if ((!s_bLoggedIn || bFacebookChanged) && !s_bAuthenticating && (DateTime.Now >= s_dtNextLoginAttempt || bFacebookChanged))
		{
			Authenticate();
		}

		if (IsLoggedIn())
		{
			s_Friends.Update();
			s_Rewards.Update();
			if (DateTime.Now >= s_dtNextCoopRefresh)
			{
				RequestCoopChallenge();
			}
		}
	}
}
