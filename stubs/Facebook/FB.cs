// Stand-in for the Facebook SDK 6 FB class (global namespace), written for this project. It records what it is
// asked and answers only from the handlers a run or test sets; with no handler a login fails, a dialog is cancelled
// and a Graph call answers an error.
//
// Run/test controls (all public static):
// - s_LoginHandler(scope) -> FBResult: decides a login. To make it succeed, call SetLoggedIn(userId, accessToken)
//   inside it. No handler: not logged in, result {"cancelled":true} with Error "no login handler".
// - s_ApiHandler(call) -> FBResult: answers FB.API. No handler: Text "false", Error "no API handler".
// - s_AppRequestHandler(call) -> FBResult, s_FeedHandler(call) -> FBResult: answer the dialogs.
//   No handler: {"cancelled":true}.
// - s_bDeferInit: when true, Init keeps its callback until CompleteInit() is called (default: calls back at once).
// - SetLoggedIn(userId, accessToken) / SetLoggedOut(): the session. Reset(): clears records, handlers, session.
// - Records: s_bInitCalled, s_aLoginScopes, s_iLogoutCount, s_aApiCalls, s_aAppRequests, s_aFeeds.
using System;
using System.Collections.Generic;
using Facebook;

public sealed class FB
{
	public class ApiCall
	{
		public string m_sQuery;
		public HttpMethod m_eMethod;
		public Dictionary<string, string> m_FormData;
	}

	public class AppRequestCall
	{
		public string m_sMessage;
		public string[] m_aTo;
		public List<object> m_aFilters;
		public string[] m_aExcludeIds;
		public int? m_iMaxRecipients;
		public string m_sData;
		public string m_sTitle;
	}

	public class FeedCall
	{
		public string m_sToId;
		public string m_sLink;
		public string m_sLinkName;
		public string m_sLinkCaption;
		public string m_sLinkDescription;
		public string m_sPicture;
		public string m_sMediaSource;
		public string m_sActionName;
		public string m_sActionLink;
		public string m_sReference;
		public Dictionary<string, string[]> m_Properties;
	}

	public static Func<string, FBResult> s_LoginHandler;
	public static Func<ApiCall, FBResult> s_ApiHandler;
	public static Func<AppRequestCall, FBResult> s_AppRequestHandler;
	public static Func<FeedCall, FBResult> s_FeedHandler;
	public static bool s_bDeferInit;

	public static bool s_bInitCalled;
	public static List<string> s_aLoginScopes = new List<string>();
	public static int s_iLogoutCount;
	public static List<ApiCall> s_aApiCalls = new List<ApiCall>();
	public static List<AppRequestCall> s_aAppRequests = new List<AppRequestCall>();
	public static List<FeedCall> s_aFeeds = new List<FeedCall>();

	static InitDelegate s_PendingInit;
	static bool s_bLoggedIn;
	static string s_sUserId = "";
	static string s_sAccessToken = "";

	public static bool IsLoggedIn { get { return s_bLoggedIn; } }
	public static string UserId { get { return s_sUserId; } }
	public static string AccessToken { get { return s_sAccessToken; } }

	public static void SetLoggedIn(string userId, string accessToken)
	{
		s_bLoggedIn = true;
		s_sUserId = userId;
		s_sAccessToken = accessToken;
	}

	public static void SetLoggedOut()
	{
		s_bLoggedIn = false;
		s_sUserId = "";
		s_sAccessToken = "";
	}

	public static void Reset()
	{
		s_LoginHandler = null;
		s_ApiHandler = null;
		s_AppRequestHandler = null;
		s_FeedHandler = null;
		s_bDeferInit = false;
		s_bInitCalled = false;
		s_aLoginScopes.Clear();
		s_iLogoutCount = 0;
		s_aApiCalls.Clear();
		s_aAppRequests.Clear();
		s_aFeeds.Clear();
		s_PendingInit = null;
		SetLoggedOut();
	}

	public static void Init(InitDelegate onInitComplete)
	{
		s_bInitCalled = true;
		s_PendingInit = onInitComplete;
		if (!s_bDeferInit)
		{
			CompleteInit();
		}
	}

	// Calls back the Init kept while s_bDeferInit was set.
	public static void CompleteInit()
	{
		InitDelegate callback = s_PendingInit;
		s_PendingInit = null;
		if (callback != null)
		{
			callback();
		}
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		s_aLoginScopes.Add(scope);
		FBResult result = s_LoginHandler != null ? s_LoginHandler(scope) : new FBResult("{\"cancelled\":true}", "no login handler");
		if (callback != null)
		{
			callback(result);
		}
	}

	public static void Logout()
	{
		s_iLogoutCount++;
		SetLoggedOut();
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		ApiCall call = new ApiCall { m_sQuery = query, m_eMethod = method, m_FormData = formData };
		s_aApiCalls.Add(call);
		FBResult result = s_ApiHandler != null ? s_ApiHandler(call) : new FBResult("false", "no API handler");
		if (callback != null)
		{
			callback(result);
		}
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		AppRequestCall call = new AppRequestCall { m_sMessage = message, m_aTo = to, m_aFilters = filters, m_aExcludeIds = excludeIds, m_iMaxRecipients = maxRecipients, m_sData = data, m_sTitle = title };
		s_aAppRequests.Add(call);
		FBResult result = s_AppRequestHandler != null ? s_AppRequestHandler(call) : new FBResult("{\"cancelled\":true}");
		if (callback != null)
		{
			callback(result);
		}
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		FeedCall call = new FeedCall { m_sToId = toId, m_sLink = link, m_sLinkName = linkName, m_sLinkCaption = linkCaption, m_sLinkDescription = linkDescription, m_sPicture = picture, m_sMediaSource = mediaSource, m_sActionName = actionName, m_sActionLink = actionLink, m_sReference = reference, m_Properties = properties };
		s_aFeeds.Add(call);
		FBResult result = s_FeedHandler != null ? s_FeedHandler(call) : new FBResult("{\"cancelled\":true}");
		if (callback != null)
		{
			callback(result);
		}
	}
}
