/*
 * GetInstance creates a PTMultiPlatformFacebook once and runs its Init before handing it out;
 * subclasses implement the abstract platform calls and use the protected helpers. Logged-in state
 * lives in static fields, while whether any login ever succeeded is kept in the save under one
 * GameData key. Friend avatars are cached by friend id, and a null entry marks a request still
 * waiting for its texture.
 */
using System.Collections.Generic;
using UnityEngine;

// Base of the platform Facebook implementations (PTMultiPlatformFacebook): the login record, user name,
// friend avatars, scores and the analytics of logins, invites, shares and score posts.
public abstract class PTFacebookInterface
{
	public delegate void FacebookLoginCallback(bool bLoggedIn);
	public delegate void FriendsInvitedCallback(int iCount, List<long> aInvitedIDs);

	private const string c_strWasLoggedInKey = "Facebook.WasLoggedIn";

	protected static bool s_bLoggingInNow = false;
	protected static bool s_bIsLoggedIn = false;
	public static FacebookLoginCallback s_facebookLoginCallback = null;

	public FriendsInvitedCallback m_FriendsInvitedCallback = null;

	protected bool m_bGettingScores = false;
	protected string appId = "YOUR_FACEBOOK_APP_ID";
	protected Dictionary<string, PTScore> friendScores = new Dictionary<string, PTScore>();
	protected PTScore myScore = null;

	private string m_strUserName = string.Empty;
	private int m_iLoginAttempts = 0;
	private Dictionary<string, Texture2D> m_FriendAvatars = new Dictionary<string, Texture2D>();

	private static PTFacebookInterface s_Instance = null;
	/// <summary>
	/// Created with false, so PTLog output for the PTFacebook module starts switched off.
	/// </summary>
	private static PTLogEnabler s_LogEnabler = new PTLogEnabler("PTFacebook", false);

	public static PTFacebookInterface GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new PTMultiPlatformFacebook();
			s_Instance.Init();
		}
		return s_Instance;
	}

	public abstract void Init();
	public abstract void Update();
	public abstract void DoPostLogin();
	public abstract void Login();
	public abstract void Logout();
	public abstract bool IsLoggedIn();
	public abstract void GetFriendAvatar(string strFriendId);
	public abstract string GetUserId();
	public abstract string GetAccessToken();
	public abstract void InviteFriends(string strTitle, string strMessage);
	public abstract void ShareOnFeed(string strCaption, string strLinkToImage, string strLinkName, string strLink);
	public abstract void PublishActiveChallenge(int iChallenge);
	public abstract void GetScores();

	protected static void Log(string strString = "")
	{
		PTLog.Log(strString, "PTFacebook");
	}

	protected void OnLoginAttempt()
	{
		m_iLoginAttempts++;
	}

	public void RecordLogin(bool bLoggedIn)
	{
		// Only a successful login writes the saved flag; failures and logouts never clear it, so
		// WasLoggedIn stays true after the first success.
		s_bIsLoggedIn = bLoggedIn;
		if (bLoggedIn)
		{
			GameData.SaveBool(c_strWasLoggedInKey, true);
		}
	}

	public bool WasLoggedIn()
	{
		return GameData.LoadBool(c_strWasLoggedInKey, false);
	}

	protected void OnLogout()
	{
		m_strUserName = string.Empty;
		// Clears the name and scores only: the avatar cache and s_bIsLoggedIn are left as they
		// are.
		friendScores.Clear();
		myScore = null;
	}

	protected void SetUserName(string strName)
	{
		m_strUserName = strName;
	}

	public string GetUserName()
	{
		return m_strUserName;
	}

	protected void AssignAvatar(string strFriendId, Texture2D texAvatar)
	{
		// Overwrites the null placeholder left by RequestFriendAvatar, or any earlier texture.
		m_FriendAvatars[strFriendId] = texAvatar;
	}

	public void RequestFriendAvatar(string strFriendId)
	{
		if (!m_FriendAvatars.ContainsKey(strFriendId))
		{
			// The placeholder goes in first, so repeat requests before the texture arrives don't
			// call GetFriendAvatar again.
			m_FriendAvatars[strFriendId] = null;
			GetFriendAvatar(strFriendId);
		}
	}

	public Texture2D GetFriendAvatarTexture(string strFriendId)
	{
		// Returns null both for an id never requested and for one still waiting.
		Texture2D texAvatar = null;
		m_FriendAvatars.TryGetValue(strFriendId, out texAvatar);
		return texAvatar;
	}

	private static void LogResult(string strEvent, string strResult, string strExtraKey = null, string strExtraValue = null)
	{
		Dictionary<string, string> dictParameters = new Dictionary<string, string>();
		dictParameters.Add("Result", strResult);
		if (strExtraKey != null)
		{
			// For example, InviteResultAnalytics("Success", 2) logs S_FacebookInvite with
			// Result=Success and Count=2.
			dictParameters.Add(strExtraKey, strExtraValue);
		}
		PTAnalytics.LogEventWithParameters(strEvent, dictParameters);
	}

	protected void LoginResultAnalytics(string strResult)
	{
		LogResult("S_FacebookLogin", strResult);
	}

	public void InviteResultAnalytics(string strResult, int iCount)
	{
		LogResult("S_FacebookInvite", strResult, "Count", iCount.ToString());
	}

	protected void ShareResultAnalytics(string strResult)
	{
		LogResult("S_FacebookShare", strResult);
	}

	protected void PublishScoreAnalytics(string strResult)
	{
		LogResult("S_FacebookPublishScore", strResult);
	}
}
