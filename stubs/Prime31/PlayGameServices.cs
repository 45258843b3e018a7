// Stand-in for Prime31's Google Play Game Services plugin (PlayGameServices, GPGToastPlacement), written for this
// project. It records what it is asked and answers only as a run or test says.
//
// Run/test controls (public static):
// - s_AuthenticateHandler: called by authenticate(); it decides, now or later, by calling
//   GPGManager.RaiseAuthenticationSucceeded(id) or RaiseAuthenticationFailed(error). No handler: authenticate()
//   raises authenticationFailedEvent("no authenticate handler") at once.
// - s_bSignedIn (isSignedIn), s_LocalPlayerInfo (getLocalPlayerInfo; null until set or signed in).
// - signOut() signs out and raises userSignedOutEvent, as the plugin does.
// - Records: s_iAuthenticateCount, s_iSignOutCount, s_eToastPlacement, s_iToastOffset, s_bDebugLog,
//   s_aProfileImageUris, s_aUnlockedAchievements, s_aIncrementedAchievements, s_iShowLeaderboardsCount,
//   s_aShownLeaderboards, s_aSubmittedScores. Reset() clears all (and GPGManager's subscribers).
using System;
using System.Collections.Generic;

public enum GPGToastPlacement
{
	Top,
	Bottom,
	Center
}

public static class PlayGameServices
{
	public class AchievementIncrement
	{
		public string m_sId;
		public int m_iSteps;
	}

	public class SubmittedScore
	{
		public string m_sLeaderboardId;
		public long m_lScore;
	}

	public static Action s_AuthenticateHandler;
	public static bool s_bSignedIn;
	public static GPGPlayerInfo s_LocalPlayerInfo;

	public static int s_iAuthenticateCount;
	public static int s_iSignOutCount;
	public static GPGToastPlacement s_eToastPlacement;
	public static int s_iToastOffset;
	public static bool s_bDebugLog;
	public static List<string> s_aProfileImageUris = new List<string>();
	public static List<string> s_aUnlockedAchievements = new List<string>();
	public static List<AchievementIncrement> s_aIncrementedAchievements = new List<AchievementIncrement>();
	public static int s_iShowLeaderboardsCount;
	public static List<string> s_aShownLeaderboards = new List<string>();
	public static List<SubmittedScore> s_aSubmittedScores = new List<SubmittedScore>();

	public static void Reset()
	{
		s_AuthenticateHandler = null;
		s_bSignedIn = false;
		s_LocalPlayerInfo = null;
		s_iAuthenticateCount = 0;
		s_iSignOutCount = 0;
		s_eToastPlacement = GPGToastPlacement.Top;
		s_iToastOffset = 0;
		s_bDebugLog = false;
		s_aProfileImageUris.Clear();
		s_aUnlockedAchievements.Clear();
		s_aIncrementedAchievements.Clear();
		s_iShowLeaderboardsCount = 0;
		s_aShownLeaderboards.Clear();
		s_aSubmittedScores.Clear();
		GPGManager.Reset();
	}

	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset)
	{
		s_eToastPlacement = placement;
		s_iToastOffset = offset;
	}

	public static void enableDebugLog(bool shouldEnable)
	{
		s_bDebugLog = shouldEnable;
	}

	public static void authenticate()
	{
		s_iAuthenticateCount++;
		if (s_AuthenticateHandler != null)
		{
			s_AuthenticateHandler();
		}
		else
		{
			GPGManager.RaiseAuthenticationFailed("no authenticate handler");
		}
	}

	public static bool isSignedIn()
	{
		return s_bSignedIn;
	}

	public static void signOut()
	{
		s_iSignOutCount++;
		GPGManager.RaiseUserSignedOut();
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return s_LocalPlayerInfo;
	}

	public static void loadProfileImageForUri(string uri)
	{
		s_aProfileImageUris.Add(uri);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification = true)
	{
		s_aUnlockedAchievements.Add(achievementId);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		s_aIncrementedAchievements.Add(new AchievementIncrement { m_sId = achievementId, m_iSteps = numSteps });
	}

	public static void showLeaderboards()
	{
		s_iShowLeaderboardsCount++;
	}

	public static void showLeaderboard(string leaderboardId)
	{
		s_aShownLeaderboards.Add(leaderboardId);
	}

	public static void submitScore(string leaderboardId, long score)
	{
		s_aSubmittedScores.Add(new SubmittedScore { m_sLeaderboardId = leaderboardId, m_lScore = score });
	}
}
