/*
 * Polls the GameSparks backend for pending online-challenge rewards and hands them one at a time
 * to the game's reward data. Update sends an UpdateRewards event on a slow timer, or on a faster
 * timer while daily or co-op results are being processed on an active UI, or at once after
 * MarkForUpdate. RewardUpdateCallback replaces m_PendingRewards from the reply and passes any
 * reward tiers on. ProcessRewards takes the first unprocessed record. ConsumeReward tells the
 * server a reward was used and reports the outcome to the reward popup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using UnityEngine;

public class PTBackEndRewards
{
	private List<PTBackEndRewardRecord> m_PendingRewards = new List<PTBackEndRewardRecord>();
	/// <summary>
	/// Both timers start in the past, so the first logged-in Update checks at once.
	/// </summary>
	private DateTime m_NextRewardCheck = new DateTime(2000, 1, 1);
	private DateTime m_NextRewardCheckFrequent = new DateTime(2000, 1, 1);
	private bool m_bForceCheck = false;

	public PTBackEndRewards()
	{
	}

	public void Update()
	{
		DateTime dtNow = DateTime.Now;
		bool bRewardChecksShouldBeFrequent = false;
		if (UIScreenManager.GetInstance().IsActive())
		{
			bRewardChecksShouldBeFrequent = GameData.GetInstance().GetDailyData().IsProcessingResults();
			bRewardChecksShouldBeFrequent |= GameData.GetInstance().GetCoopData().IsProcessingResults();
		}

		// While results are processing, a check fires when the frequent timer lapses even if the
		// normal one has not. Both timers are then re-armed from the same moment.
		if (((dtNow > m_NextRewardCheck) || (bRewardChecksShouldBeFrequent && dtNow > m_NextRewardCheckFrequent)) || m_bForceCheck)
		{
			if (PTBackEnd.IsLoggedIn())
			{
				RequestRewardUpdate();
				m_NextRewardCheck = dtNow + PTBackEnd.GetRefreshInterval(PTBackEnd.ERefreshInterval.Rewards);
				m_NextRewardCheckFrequent = dtNow + PTBackEnd.GetRefreshInterval(PTBackEnd.ERefreshInterval.RewardsFrequent);
				// The force flag is cleared only once a request is actually sent, so a
				// MarkForUpdate made while logged out waits for login.
				m_bForceCheck = false;
			}
		}
	}

	private void RequestRewardUpdate()
	{
		if (PTBackEnd.IsLoggedIn())
		{
			GameSparks.GameSparksApi.logEventRequest("UpdateRewards").sendAsync(RewardUpdateCallback);
		}
	}

	public void MarkForUpdate()
	{
		m_bForceCheck = true;
	}

	private void RewardUpdateCallback(IDictionary<string, object> response)
	{
		// On an error, or a reply without scriptData, the previous list is kept.
		if (!response.ContainsKey("error"))
		{
			if (response.ContainsKey("scriptData"))
			{
				IDictionary<string, object> data = (IDictionary<string, object>)response["scriptData"];

				List<PTBackEndRewardRecord> recs = new List<PTBackEndRewardRecord>();

				// Getting the reward tier from gamesparks
				if(data != null && data.ContainsKey("rewardTiers"))
				{
					IDictionary<string, object> rewardData = data ["rewardTiers"] as IDictionary<string, object>;
					if(rewardData != null)
					{
						GameData.GetInstance().GetRewards().ParseRewards(rewardData);
					}
				}

				if (data != null && data.ContainsKey("pendingRewards"))
				{
					System.Collections.IList gsRewards = (System.Collections.IList)data["pendingRewards"];

					foreach (IDictionary<string, object> gsRecord in gsRewards)
					{
						PTBackEndRewardRecord r = new PTBackEndRewardRecord();

						r.strRecordId = PTBackEndUtil.GetString(gsRecord, "id", string.Empty);
						r.strType = PTBackEndUtil.GetString(gsRecord, "type", string.Empty);
						r.iNumLeaderboardEntries = PTBackEndUtil.GetInt(gsRecord, "numEntries", 0);
						r.iLeaderboardRank = PTBackEndUtil.GetInt(gsRecord, "rank", 0);
						r.iScore = PTBackEndUtil.GetInt(gsRecord, "score", 0);

						r.strParam1 = PTBackEndUtil.GetString(gsRecord, "param1", string.Empty);
						r.strParam2 = PTBackEndUtil.GetString(gsRecord, "param2", string.Empty);
						string strEndDate = PTBackEndUtil.GetString(gsRecord, "endDate", string.Empty);

						r.iCoins = PTBackEndUtil.GetInt(gsRecord, "coins", 0);
						r.iGold = PTBackEndUtil.GetInt(gsRecord, "gold", 0);
						r.iMods = PTBackEndUtil.GetInt(gsRecord, "mods", 0);
						r.iRewardTier = PTBackEndUtil.GetInt(gsRecord, "tierIdx", 0);
						// Carries the local processed flag over by record ID, so a reward already
						// handled here is not handed out again while the server still lists it.
						r.bProcessed = IsRewardProcessed(r.strRecordId);

						// A missing or unparsable end date falls back to a fixed past date.
						if (!DateTime.TryParseExact(strEndDate, "yyyy-MM-dd\\THH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out r.eventEndDate))
						{
							r.eventEndDate = new DateTime(2000, 1, 1);
						}

						recs.Add(r);
					}
				}
				// The whole list is replaced, so records absent from the reply are dropped, and a
				// reply without pendingRewards empties it.
				m_PendingRewards = recs;
			}
		}
	}

	private bool IsRewardProcessed(string strID)
	{
		for (int i = 0; i < m_PendingRewards.Count; i++)
		{
			if (m_PendingRewards[i].strRecordId == strID)
			{
				return m_PendingRewards[i].bProcessed;
			}
		}

		return false;
	}

	public void ProcessRewards()
	{
		if (PTBackEnd.IsLoggedIn())
		{
			PTBackEndRewardRecord recordToProcess = null;
			// Picks the first unprocessed record, so only one reward is processed per call.
			for (int i = 0; i < m_PendingRewards.Count; i++)
			{
				if (!m_PendingRewards[i].bProcessed)
				{
					if (recordToProcess == null)
					{
						recordToProcess = m_PendingRewards[i];
					}
				}
			}

			if (recordToProcess != null)
			{
				// We need to set the processed status here, otherwise a second DateTime.now check could mess things up
				recordToProcess.bProcessed = true;
				GameDataOnlineChallengeRewards rewards = GameData.GetInstance().GetRewards();
				// When ProcessReward returns false, the record is consumed on the server directly,
				// with no callback.
				if (!rewards.ProcessReward(recordToProcess))
				{
					GameSparks.GameSparksApi.logEventRequest("ConsumeReward").addParameter("objectId", recordToProcess.strRecordId).sendAsync(null);
				}
			}
		}
	}

	public void ConsumeReward(PTBackEndRewardRecord reward)
	{
		// Unlike the call in ProcessRewards, this one reports the outcome to the reward popup.
		GameSparks.GameSparksApi.logEventRequest("ConsumeReward").addParameter("objectId", reward.strRecordId).sendAsync(ConsumeRewardCallback);
	}

	private void ConsumeRewardCallback(IDictionary<string, object> response)
	{
		if (response.ContainsKey("error"))
		{
			UIScreen_RewardPopup.GetInstance().RewardConsumed(false);
		}
		else
		{
			UIScreen_RewardPopup.GetInstance().RewardConsumed(true);
		}
	}
}
