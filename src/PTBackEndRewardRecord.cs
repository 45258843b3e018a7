/*
 * Plain data for one back-end reward record: its strings start empty, numbers at 0, bProcessed
 * false and eventEndDate at default(DateTime).
 */
using System;

public class PTBackEndRewardRecord
{
	public string strRecordId = string.Empty;
	public string strType = string.Empty;
	public int iNumLeaderboardEntries;
	public int iLeaderboardRank;
	public int iScore;
	public string strParam1 = string.Empty;
	public string strParam2 = string.Empty;
	public DateTime eventEndDate;
	public int iCoins;
	public int iGold;
	public int iMods;
	public int iRewardTier;
	public bool bProcessed;

	public PTBackEndRewardRecord()
	{
	}
}
