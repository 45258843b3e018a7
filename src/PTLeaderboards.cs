using UnityEngine;
using System.Collections.Generic;

public class PTLeaderboards : MonoBehaviour
{
	public enum ETimeScope
	{
		Today = 0,
		Week = 1,
		AllTime = 2,
	}

	private static Dictionary<string, string> s_LeaderboardMapping = new Dictionary<string,string>();

	private void Start()
	{
		PTGPGServicesManager.GetInstance().Initialise();

		// Initialise the leaderboard dictionary.
		// This maps the name of each leaderboard to the appropriate identifier.
		s_LeaderboardMapping["TotalZombieKills"] = "YOUR_LEADERBOARD_ID_TOTAL_ZOMBIE_KILLS";
		s_LeaderboardMapping["TotalPointsScored"] = "YOUR_LEADERBOARD_ID_TOTAL_POINTS_SCORED";
		s_LeaderboardMapping["TotalMissionScore"] = "YOUR_LEADERBOARD_ID_TOTAL_MISSION_SCORE";
	}

	public static void ShowLeaderboards()
	{
		FrontEnd.s_ReturningFromThirdParty = true;
		PlayGameServices.showLeaderboards();
	}

	public static void ShowLeaderboard(string leaderboardName, ETimeScope timeScope)
	{
#if UNITY_ANDROID
		string leaderboardId = string.Empty;
		if (PTGPGServicesManager.GetInstance().IsAuthenticated() && s_LeaderboardMapping.TryGetValue(leaderboardName, out leaderboardId))
		{
			PlayGameServices.showLeaderboard(leaderboardId);
		}
#endif
	}

	public static void SubmitScore(string leaderboardName, long score)
	{
#if UNITY_ANDROID
		string leaderboardId = string.Empty;
		if (PTGPGServicesManager.GetInstance().IsAuthenticated() && s_LeaderboardMapping.TryGetValue(leaderboardName, out leaderboardId))
		{
			PlayGameServices.submitScore(leaderboardId, score);
		}
#else
		return;
#endif
    }

	public static void SubmitScore(string leaderboardName, int score)
	{
#if UNITY_ANDROID
		string leaderboardId = string.Empty;
		if (PTGPGServicesManager.GetInstance().IsAuthenticated() && s_LeaderboardMapping.TryGetValue(leaderboardName, out leaderboardId))
		{
			PlayGameServices.submitScore(leaderboardId, score);
		}
#else
		return;
#endif
    }

	public static void SubmitScore(string leaderboardName, float score)
	{
#if UNITY_ANDROID
		string leaderboardId = string.Empty;
		if (PTGPGServicesManager.GetInstance().IsAuthenticated() && s_LeaderboardMapping.TryGetValue(leaderboardName, out leaderboardId))
		{
			long leaderboardScore = (long)(score * 100.0f);
			PlayGameServices.submitScore(leaderboardId, leaderboardScore);
		}
#else
		return;
#endif
    }
}
