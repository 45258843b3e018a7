// Stand-in for Prime31's Google Play Game Services GPGManager, written for this project: the plugin's events.
// They fire only when a run or test raises them through the Raise* methods below (RaiseAuthenticationSucceeded
// also signs the player in, RaiseUserSignedOut signs them out); PlayGameServices raises authenticationFailedEvent
// itself when authenticate() is called with no handler set. The load player and profile image events never fire.
using System;

public static class GPGManager
{
	public static event Action<GPGPlayerInfo, string> loadPlayerCompletedEvent;
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;

	// Signs the player in as userId (PlayGameServices.isSignedIn() becomes true) and raises the event.
	public static void RaiseAuthenticationSucceeded(string userId)
	{
		PlayGameServices.s_bSignedIn = true;
		if (PlayGameServices.s_LocalPlayerInfo == null)
		{
			PlayGameServices.s_LocalPlayerInfo = new GPGPlayerInfo { playerId = userId };
		}
		if (authenticationSucceededEvent != null)
		{
			authenticationSucceededEvent(userId);
		}
	}

	// A player's cancel is told by an error containing "cancelled".
	public static void RaiseAuthenticationFailed(string error)
	{
		PlayGameServices.s_bSignedIn = false;
		if (authenticationFailedEvent != null)
		{
			authenticationFailedEvent(error);
		}
	}

	public static void RaiseUserSignedOut()
	{
		PlayGameServices.s_bSignedIn = false;
		if (userSignedOutEvent != null)
		{
			userSignedOutEvent();
		}
	}
}
