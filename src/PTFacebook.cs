/*
 * Forwards each call to the one PTFacebookInterface instance, which is created and initialised on
 * first use. Login first stores the caller's callback in a static slot and then asks the platform
 * to log in. InviteFriends installs OnFriendsInvited, which pays gold for each invited friend and
 * saves the game.
 */
using UnityEngine;

// Static facade the screens call; forwards to the platform implementation (PTFacebookInterface.GetInstance()).
public class PTFacebook
{
	// Each friend invited gives this much gold ("Invite friends for {0} gold").
	public const int c_iGoldPerInvite = 1;

	public static bool IsLoggedIn()
	{
		return PTFacebookInterface.GetInstance().IsLoggedIn();
	}

	public static bool WasLoggedIn()
	{
		return PTFacebookInterface.GetInstance().WasLoggedIn();
	}

	public static void Login(PTFacebookInterface.FacebookLoginCallback loginCallback)
	{
		// Set before Login so the result can reach it. Each Login replaces the previous callback,
		// and null leaves none.
		PTFacebookInterface.s_facebookLoginCallback = loginCallback;
		PTFacebookInterface.GetInstance().Login();
	}

	public static void Logout()
	{
		PTFacebookInterface.GetInstance().Logout();
	}

	public static string GetUserId()
	{
		return PTFacebookInterface.GetInstance().GetUserId();
	}

	public static void InviteFriends()
	{
		PTFacebookInterface.GetInstance().m_FriendsInvitedCallback = OnFriendsInvited;
		PTFacebookInterface.GetInstance().InviteFriends(Text.Get("STR_INVITEFRIENDS"), Text.Get("STR_FACEBOOK_INVITEMESSAGE"));
	}

	private static void OnFriendsInvited(int iCount, System.Collections.Generic.List<long> aInvitedIDs)
	{
		if (iCount > 0)
		{
			// With three friends invited, the reward is 3 * 1 = 3 gold. A count of zero or less
			// gives nothing. Saving at once keeps the reward.
			GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.Gold, iCount * c_iGoldPerInvite, true);
			GameData.GetInstance().Save();
		}
	}

	public static void ShareOnFeed()
	{
		// The link comes from the server setting Facebook.ShareLink, or is empty when it is unset;
		// the image link is always empty.
		PTFacebookInterface.GetInstance().ShareOnFeed(Text.Get("STR_FACEBOOK_SHARECAPTION"), string.Empty, "Gun Finger", PTServerSettings.GetInstance().GetString("Facebook.ShareLink", string.Empty));
	}

	public static void RequestFriendAvatar(string strFriendId)
	{
		PTFacebookInterface.GetInstance().RequestFriendAvatar(strFriendId);
	}

	public static Texture2D GetFriendAvatarTexture(string strFriendId)
	{
		return PTFacebookInterface.GetInstance().GetFriendAvatarTexture(strFriendId);
	}
}
