// Stand-in for Prime31's Google Play Game Services plugin (PlayGameServices, GPGToastPlacement), written for this
// project. It records what it is asked and answers only as a run or test says.
//
// Run/test controls (public static):
// - s_AuthenticateHandler: called by authenticate(); it decides, now or later, by calling
//   GPGManager.RaiseAuthenticationSucceeded(id) or RaiseAuthenticationFailed(error). No handler: authenticate()
//   raises authenticationFailedEvent("no authenticate handler") at once.
// - s_bSignedIn (isSignedIn), s_LocalPlayerInfo (getLocalPlayerInfo; null until set or signed in).
// - signOut() signs out and raises userSignedOutEvent, as the plugin does.
// - Records: s_iAuthenticateCount, s_aUnlockedAchievements, s_aIncrementedAchievements, s_iShowLeaderboardsCount,
//   s_aSubmittedScores.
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
	public static List<string> s_aUnlockedAchievements = new List<string>();
	public static List<AchievementIncrement> s_aIncrementedAchievements = new List<AchievementIncrement>();
	public static int s_iShowLeaderboardsCount;
	public static List<SubmittedScore> s_aSubmittedScores = new List<SubmittedScore>();

	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset)
	{
	}

	public static void enableDebugLog(bool shouldEnable)
	{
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
		GPGManager.RaiseUserSignedOut();
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return s_LocalPlayerInfo;
	}

	public static void loadProfileImageForUri(string uri)
	{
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
	}

	public static void submitScore(string leaderboardId, long score)
	{
		s_aSubmittedScores.Add(new SubmittedScore { m_sLeaderboardId = leaderboardId, m_lScore = score });
	}
}
