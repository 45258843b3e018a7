using UnityEngine;
using System.Collections.Generic;

// The player's statistics as name/value rows (total score, zombies killed, stars, missions completed)
public class GameDataPlayerStats
{
	public delegate string StatUpdateDelegate(out bool bCompleted);

	List<GameDataPlayerStat> m_Stats = new List<GameDataPlayerStat>();

	public GameDataPlayerStats()
	{
		m_Stats.Add(new GameDataPlayerStat("STR_STAT_TOTALSCORE", TotalScore));
		m_Stats.Add(new GameDataPlayerStat("STR_STAT_ZOMBIESKILLED", ZombiesKilled));
		m_Stats.Add(new GameDataPlayerStat("STR_STAT_STARS", Stars));
		m_Stats.Add(new GameDataPlayerStat("STR_STAT_MISSIONSCOMPLETED", MissionsCompleted));
	}

	// brings every row up to date and returns them
	public List<GameDataPlayerStat> GetStats()
	{
		foreach (GameDataPlayerStat stat in m_Stats)
		{
			stat.Update();
		}
		return m_Stats;
	}

	static string TotalScore(out bool bCompleted)
	{
		bCompleted = false;
		return GameData.GetInstance().GetPlayerData().GetCurrentScore().ToString("N0");
	}

	static string ZombiesKilled(out bool bCompleted)
	{
		bCompleted = false;
		return GameData.GetInstance().GetPlayerData().GetZombiesKilled().ToString("N0");
	}

	static string Stars(out bool bCompleted)
	{
		int iStars = 0;
		int iMax = 0;
		foreach (GameDataChallenge chal in GameData.GetInstance().GetAllChallenges())
		{
			if (chal.IncludeInMissionTotals())
			{
				iStars += chal.GetBestStars();
				iMax += 3;
			}
		}
		bCompleted = iMax > 0 && iStars >= iMax;
		return string.Format("{0}/{1}", iStars, iMax);
	}

	static string MissionsCompleted(out bool bCompleted)
	{
		int iDone = 0;
		int iCount = 0;
		foreach (GameDataChallenge chal in GameData.GetInstance().GetAllChallenges())
		{
			if (chal.IncludeInMissionTotals())
			{
				iCount++;
				iDone += chal.IsCompleted() ? 1 : 0;
			}
		}
		bCompleted = iCount > 0 && iDone >= iCount;
		return string.Format("{0}/{1}", iDone, iCount);
	}
}
