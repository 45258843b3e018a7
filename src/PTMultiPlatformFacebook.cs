/*
 * Connects the game's Facebook interface to the Facebook Unity SDK, covering start-up, login and
 * logout, the player's name, friend avatars, friend invites, feed sharing and scores. Each SDK
 * call is asynchronous and its result comes back in a callback that logs it and, for login,
 * invites, shares and score posts, reports an outcome string to the analytics methods. Init leads
 * to OnInit, and Login leads to LoginCallback. Both paths end in DoPostLogin, which fetches the
 * name, records the login and posts the highest unlocked level as the score. Shared state lives in
 * the base class: the login flags, the login and invite callbacks, friendScores, myScore and
 * m_bGettingScores.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class PTMultiPlatformFacebook : PTFacebookInterface
{
    public PTMultiPlatformFacebook () : base ()
    {
    }

    public override void Init ()
    {
        // OnInit runs only after the SDK finishes starting, so any login check has to wait until
        // then.
        FB.Init (OnInit);
    }

    private void OnInit ()
    {
        Log (string.Empty);

        // The attempt is reported before the session is checked, so it happens whether or not a
        // session already exists.
        OnLoginAttempt ();

        if (FB.IsLoggedIn) {
            Log ("Is logged in");
            DoPostLogin ();
        } else {
            Log ("Not logged in");
        }
    }

    public override void Update ()
    {
    }

    public override void DoPostLogin ()
    {

        // Nothing happens without an SDK session, so calling this while logged out is harmless.
        if (FB.IsLoggedIn) {
            Log ("DoPostLogin - is logged in");

            RequestUserName ();
            RecordLogin (true);

            // The highest unlocked level is what gets posted as the player's Facebook score.
            PublishActiveChallenge (GameData.GetInstance ().GetPlayerData ().GetHighestLevelUnlocked ());
        }

    }

    private void LoginCallback (FBResult result)
    {
        // Cleared first so the in-progress flag resets on both success and failure.
        s_bLoggingInNow = false;
        Log ("login result: " + result.Text);
        string strResult = "Unknown";

        if (FB.IsLoggedIn) {
            Log ("userId: " + FB.UserId);
            (PTAchievements.GetInstance().GetAchievement("Achievement_WellConnected") as Achievement_Binary).Unlock();
            DoPostLogin ();
            if (s_facebookLoginCallback != null) {
                // This is inside the logged-in branch, so the value passed here is true.
                s_facebookLoginCallback (FB.IsLoggedIn);
            }
            strResult = "Success";
        } else {
            Log ("login result: Error");
            if (s_facebookLoginCallback != null) {
                s_facebookLoginCallback (false);
            }
            strResult = "Error";
        }

        // The outcome is "Success" or "Error". The initial "Unknown" is always overwritten before
        // this call.
        LoginResultAnalytics (strResult);
        OnLoginAttempt ();
    }

    public override void Login ()
    {
        FrontEnd.s_ReturningFromThirdParty = true;

        // This uses the combined check below, so the login dialog opens even with an SDK session
        // if the base flag s_bIsLoggedIn is not set.
        if (!IsLoggedIn ()) {
            Log ("calling FB.Login()");
            s_bLoggingInNow = true;
            // Friend access and publishing are requested together. The result arrives in
            // LoginCallback.
            FB.Login ("user_friends, publish_actions", LoginCallback);
        } else {
            Log ("already logged in");
            DoPostLogin ();
        }
    }

    public override void Logout ()
    {
        FB.Logout ();
        RecordLogin (false);
        OnLogout ();
    }

    public override bool IsLoggedIn ()
    {
        Log ("FB.IsLoggedIn " + FB.IsLoggedIn + " s_bIsLoggedIn " + s_bIsLoggedIn);
        // Both the SDK session and the base-class flag must be true. Either one alone returns
        // false.
        return (FB.IsLoggedIn && s_bIsLoggedIn);
    }

    protected void RequestUserName ()
    {
        FB.API ("/v2.0/me?fields=name", Facebook.HttpMethod.GET, UserNameCallback);
    }

    private void UserNameCallback (FBResult result)
    {
        var responseText = result.Text;

        if (result.Error == null) { 
            // Deserialization returns null when the text is not a JSON object, and the null check
            // below then leaves the stored name unchanged.
            var responseObject = Json.Deserialize (responseText) as System.Collections.IDictionary;
            
            // Fetch the name
            if (responseObject != null && responseObject.Contains ("name")) {
                string strName = responseObject ["name"].ToString ();
                SetUserName(strName);
            }

            Log ("FB.UserNameCallback - Name is '" + GetUserName() + "'");
        } else {
            Log ("FB.UserNameCallback - Error!");
        }
    }

    public override void GetFriendAvatar (string friendId)
    {
        // friendId is captured by the callback, so each returned texture is assigned to the friend
        // it was requested for.
        FB.API ("/v2.0/" + friendId + "/picture?access_token=" + GetAccessToken (), Facebook.HttpMethod.GET,
            delegate(FBResult result) {
                if (result.Error == null) {
                    Log ("A friend avatar was got successfully");
                    AssignAvatar (friendId, result.Texture);
                } else {
                    Log ("Error getting a friend avatar - " + result.Error);
                }
            });
    }

    public override string GetUserId ()
    {
        return FB.UserId;
    }

    public override string GetAccessToken ()
    {
        return FB.AccessToken;
    }

    /// <summary>
    /// Because this callback is static, it reaches shared state through the singleton from
    /// GetInstance.
    /// </summary>
    private static void InviteFriendsCallback (FBResult response)
    {

        Log ("response text: " + response.Text + " error: " + response.Error);

        // Default action.
        int cnt = 0;

        // A response that is not a JSON object is treated as an empty dictionary and reported as
        // "Unknown" with a count of 0.
        Dictionary<string, object> responseData = Json.Deserialize (response.Text) as Dictionary<string, object> ?? new Dictionary<string, object> ();
        string result = "Unknown";
        object obj;
        List<long> idList = new List<long> ();

        // The checks go in order: "error" wins over "cancelled", which wins over "to". A response
        // with none of these keys is reported as "Unknown".
        if (responseData.TryGetValue ("error", out obj)) {
            Log ("error");
            result = "Error";

        } else if (responseData.TryGetValue ("cancelled", out obj)) {
            Log ("user cancelled dialog.");
            PTFacebookInterface.GetInstance ().RecordLogin (true);
            result = "Cancelled";

            // Successful invite list the invitees.
        } else if (responseData.TryGetValue ("to", out obj)) {
            // The cast requires the singleton to be this class, because convertList is a private
            // instance method here.
            idList = ((PTMultiPlatformFacebook)PTFacebookInterface.GetInstance ())
						.convertList ((System.Collections.Generic.List<System.Object>)obj);

            cnt = idList.Count;
            Log ("user invited (" + idList.Count + ")");

            foreach (object invitee in idList) {
                Log ("FB Friend invited: " + invitee);
            }
            PTFacebookInterface.GetInstance ().RecordLogin (true);
            result = "Success";
        }

        // Give subscriber the results.
        if (PTFacebookInterface.GetInstance ().m_FriendsInvitedCallback != null) {
            // Subscribers also receive cnt 0 and an empty list on error, on cancel, and when the
            // outcome is unknown.
            PTFacebookInterface.GetInstance ().m_FriendsInvitedCallback (cnt, idList);
        }
        PTFacebookInterface.GetInstance ().InviteResultAnalytics (result, cnt);
        return;
    }

    public override void InviteFriends (string title, string message)
    {

        // This flag is set before the dialog opens, the same way Login sets it.
        FrontEnd.s_ReturningFromThirdParty = true;

        // With no recipients or filters given, the SDK's own dialog lets the user choose the
        // friends.
        FB.AppRequest (
            // message
            message,
            // recipients (User ID or username)
            null,
            //to
            null,
            // filters
            null,  
            // max recipients
            null,
            // Data to send to target
            "",
            // Title for the message pop-up.
            title,
            // Callback once feed post is completed
            InviteFriendsCallback
        );
    }

	/// <summary>
	/// Ids are kept only when their text parses as a long. For example, ["123", "abc"] becomes
	/// [123]. Values that overflow a long are caught and skipped too.
	/// </summary>
	private List<long> convertList(List<object> list) {
		List<long> result = new List<long> ();
		
		foreach (object t in list) {
			try {
				result.Add(long.Parse(t.ToString()));
			} catch (System.Exception) {
				Debug.Log(t.ToString()+" not added as a facebook id!");
			}
		}
		return result;
	}

    private void ShareLogCallback (FBResult response)
    {
        Log ("response text:" + response.Text);
        object responseData;
        string result = "Unknown";
        Dictionary<string, object> responseObject = Json.Deserialize (response.Text) as Dictionary<string, object> ?? new Dictionary<string, object> ();

        // A cancel is checked before "id". Both a cancel and a post with an id count as activity
        // for RecordLogin.
        if (responseObject.TryGetValue ("cancelled", out responseData)) {
            Log ("dialog cancelled");
            RecordLogin (true);
            result = "Cancelled";

        } else if (responseObject.TryGetValue ("id", out responseData)) {
            Log ("response as json data: " + "id = " + responseData);
            RecordLogin (true);
            result = "Success";
        }

        // Log this result.
        ShareResultAnalytics (result);
    }

    public override void ShareOnFeed (string _caption, string _linkToImage, string _linkName, string _link)
    {
        string message = _caption;
        Facebook.FacebookDelegate callback = this.ShareLogCallback;

        // Only the link, the link name, the caption and the picture are filled in. The other
        // fields stay empty.
        FB.Feed (
			// to
			string.Empty,
			// link
			_link, 
			// link name
			_linkName, 
			// caption
			message, 
			// description
			string.Empty,
			// picture 
			_linkToImage,
			// source
			string.Empty,
			// actionLabel
			string.Empty,
			// actionLink
			string.Empty,
			// user_message_prompt
			string.Empty,
			// properties
			null,
			// Callback once feed post is completed
			callback
		);
    }

    public override void PublishActiveChallenge (int challenge)
    {
        Dictionary<string, string> postParams = new Dictionary<string, string> ();
        postParams.Add ("score", challenge.ToString ());
        FB.API ("/v2.0/me/scores?" + "access_token=" + GetAccessToken (), Facebook.HttpMethod.POST, delegate(FBResult result) {
            string strResult = "Unknown";
            // Only the exact text "false" counts as failure. Any other text, including an error
            // body, is reported as "Success".
            if (result.Text.Equals ("false")) {
                Log ("unsuccessful posting the score");
                strResult = "Failed";
            } else {
                Log ("posted the score successfully");
                strResult = "Success";
            }

            PublishScoreAnalytics(strResult);

        }, postParams);
    }

    public override void GetScores ()
    {
        // This stays true until the callback below resets it, on both the success and the error
        // path.
        m_bGettingScores = true;
        FB.API ("/v2.0/" + appId + "/scores?access_token=" + GetAccessToken (), Facebook.HttpMethod.GET, delegate(FBResult result) {
            string error = result.Error;
            if (result.Error == null) {
                Log ("Friends' scores got successfully");
                
                var responseObject = Json.Deserialize (result.Text) as Dictionary<string, object>;
                string strUserID = FB.UserId;

                // reset current scores
                friendScores = new Dictionary<string, PTScore> ();

                // myScore stays null if the current user is not among the returned entries.
                myScore = null;

                // First get the total score.
                object scoresH = null;
                if (responseObject.TryGetValue ("data", out scoresH)) {
                    // Go through the list of dictionaries
                    var scoresList = scoresH as List<object>;
                    foreach (object score in scoresList) {
                        // For each is a dictionary.
                        var entry = score as Dictionary<string, object>;

                        string strThisUserID = ((entry ["user"] as Dictionary<string, object>) ["id"]) as string;
                        // A score of 0 is stored as 1, while other values are kept as they are.
                        // For example, 0 becomes 1 and 5 stays 5.
                        int nScore = (System.Convert.ToInt32 (entry ["score"]) == 0) ? 1 : System.Convert.ToInt32 (entry ["score"]);

                        // Entries for the current user go to myScore. All other entries go to
                        // friendScores, where Add requires every user id to be unique.
                        if (strThisUserID != strUserID) {
                            friendScores.Add (strThisUserID, new PTScore (strThisUserID, nScore));
                        } else {
                            myScore = new PTScore (strUserID, nScore);
                        }
                    }
                }
            } else {
                Log ("Error getting friends' scores - " + (error != null ? error : "Null Score List"));
            }

            m_bGettingScores = false;
        });

        return;
    }
}
