using UnityEngine;
using System.Collections.Generic;

// The reward tiers of the online challenges (from the back end) and the handing out of pending rewards
public class GameDataOnlineChallengeRewards
{
	Dictionary<string, List<GameDataRewardTier>> m_Tiers = new Dictionary<string, List<GameDataRewardTier>>();

	// rewardTiers: { "<challenge type>": [ { "percentile": 0.1, "gold": 10, "coins": 5000, "mods": 1, "showFailure": false }, ... ], ... }
	public void ParseRewards(IDictionary<string, object> rewardData)
	{
		m_Tiers.Clear();
		foreach (KeyValuePair<string, object> kv in rewardData)
		{
			System.Collections.IList gsTiers = kv.Value as System.Collections.IList;
			if (gsTiers == null)
			{
				continue;
			}

			List<GameDataRewardTier> tiers = new List<GameDataRewardTier>();
			foreach (object o in gsTiers)
			{
				IDictionary<string, object> gsTier = o as IDictionary<string, object>;
				if (gsTier == null)
				{
					continue;
				}

				GameDataRewardTier tier = new GameDataRewardTier();
				tier.fPercentile = PTBackEndUtil.GetFloat(gsTier, "percentile", 0);
				tier.iGold = PTBackEndUtil.GetInt(gsTier, "gold", 0);
				tier.iCoins = PTBackEndUtil.GetInt(gsTier, "coins", 0);
				tier.iMods = PTBackEndUtil.GetInt(gsTier, "mods", 0);
				tier.bShowFailure = PTBackEndUtil.GetBool(gsTier, "showFailure", true);
				tiers.Add(tier);
			}
			m_Tiers[kv.Key] = tiers;
		}
	}

	// shows the reward pop-up for a pending reward (which credits it once consumed); false when it holds nothing to show
	public bool ProcessReward(PTBackEndRewardRecord rec)
	{
		if (rec == null || (rec.iCoins <= 0 && rec.iGold <= 0 && rec.iMods <= 0))
		{
			return false;
		}

		UIScreen_RewardPopup.GetInstance().Setup(rec);
		UIScreenManager.GetInstance().ActivateScreen("RewardPopup", EUIScreenActivate.ActivateModalDialog);
		return true;
	}
}
