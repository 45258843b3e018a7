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
// - SetLoggedIn(userId, accessToken) / SetLoggedOut(): the session.
// - Records: s_aLoginScopes, s_iLogoutCount, s_aApiCalls (query, form data), s_aAppRequests (title), s_aFeeds (link caption).
using System;
using System.Collections.Generic;
using Facebook;

public sealed class FB
{
	public class ApiCall
	{
		public string m_sQuery;
		public Dictionary<string, string> m_FormData;
	}

	public class AppRequestCall
	{
		public string m_sTitle;
	}

	public class FeedCall
	{
		public string m_sLinkCaption;
	}

	public static Func<string, FBResult> s_LoginHandler;
	public static Func<ApiCall, FBResult> s_ApiHandler;
	public static Func<AppRequestCall, FBResult> s_AppRequestHandler;
	public static Func<FeedCall, FBResult> s_FeedHandler;

	public static List<string> s_aLoginScopes = new List<string>();
	public static int s_iLogoutCount;
	public static List<ApiCall> s_aApiCalls = new List<ApiCall>();
	public static List<AppRequestCall> s_aAppRequests = new List<AppRequestCall>();
	public static List<FeedCall> s_aFeeds = new List<FeedCall>();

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

	public static void Init(InitDelegate onInitComplete)
	{
		onInitComplete();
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
		ApiCall call = new ApiCall { m_sQuery = query, m_FormData = formData };
		s_aApiCalls.Add(call);
		FBResult result = s_ApiHandler != null ? s_ApiHandler(call) : new FBResult("false", "no API handler");
		if (callback != null)
		{
			callback(result);
		}
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		AppRequestCall call = new AppRequestCall { m_sTitle = title };
		s_aAppRequests.Add(call);
		FBResult result = s_AppRequestHandler != null ? s_AppRequestHandler(call) : new FBResult("{\"cancelled\":true}");
		if (callback != null)
		{
			callback(result);
		}
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		FeedCall call = new FeedCall { m_sLinkCaption = linkCaption };
		s_aFeeds.Add(call);
		FBResult result = s_FeedHandler != null ? s_FeedHandler(call) : new FBResult("{\"cancelled\":true}");
		if (callback != null)
		{
			callback(result);
		}
	}
}
