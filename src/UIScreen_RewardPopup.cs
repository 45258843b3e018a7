using UnityEngine;

// Modal dialog for a reward the back end holds for the player (an online challenge's result): shows it, and Claim
// consumes it on the server; only once the server confirms are the coins, gold and mod points credited and saved.
public class UIScreen_RewardPopup : UIScreen
{
	public UILabel				m_TitleLabel;
	public UILabel				m_BodyLabel;
	public UICurrencyValue		m_CoinsValue;
	public UICurrencyValue		m_GoldValue;
	public UICurrencyValue		m_ModsValue;
	public GameObject			m_ClaimButton;

	private PTBackEndRewardRecord	m_Reward;
	private bool					m_bWaitingForServer;

	private static UIScreen_RewardPopup s_Instance = null;

	public static UIScreen_RewardPopup GetInstance()
	{
		return s_Instance;
	}

	public override void Init()
	{
		s_Instance = this;
	}

	public void Setup(PTBackEndRewardRecord reward)
	{
		m_Reward = reward;
	}

	public override void Enter()
	{
		m_bWaitingForServer = false;
		m_TitleLabel.text = Text.Get("STR_REWARD_TITLE");
		m_BodyLabel.text = string.Format(Text.Get("STR_REWARD_BODY"), m_Reward.iLeaderboardRank, m_Reward.iNumLeaderboardEntries, m_Reward.iScore);
		m_CoinsValue.SetValue(ECurrencyType.Cash, m_Reward.iCoins);
		m_GoldValue.SetValue(ECurrencyType.Gold, m_Reward.iGold);
		m_ModsValue.SetValue(ECurrencyType.ModPoints, m_Reward.iMods);
		NGUITools.SetActive(m_ClaimButton, true);
	}

	public override void ButtonPressed(string strButton)
	{
		if (strButton == "Claim")
		{
			ClaimButtonPressed();
		}
		else if ((strButton == "Back" || strButton == "HWBack") && !m_bWaitingForServer)
		{
			m_ScreenManager.ActivateScreen(null, EUIScreenActivate.CloseModalDialog);
		}
	}

	public void ClaimButtonPressed()
	{
		if (!m_bWaitingForServer)
		{
			m_bWaitingForServer = true;
			NGUITools.SetActive(m_ClaimButton, false);
			m_BodyLabel.text = Text.Get("STR_REWARD_CLAIMING");
			PTBackEnd.GetRewards().ConsumeReward(m_Reward);
		}
	}

	// the server's answer to ConsumeReward
	public void RewardConsumed(bool bSuccess)
	{
		m_bWaitingForServer = false;
		if (bSuccess)
		{
			GameDataPlayer player = GameData.GetInstance().GetPlayerData();
			player.AddCurrency(ECurrencyType.Cash, m_Reward.iCoins, true);
			player.AddCurrency(ECurrencyType.Gold, m_Reward.iGold, true);
			player.AddCurrency(ECurrencyType.ModPoints, m_Reward.iMods, true);
			GameData.GetInstance().Save();
			m_ScreenManager.ActivateScreen(null, EUIScreenActivate.CloseModalDialog);
		}
		else
		{
			// let the player try again
			m_BodyLabel.text = Text.Get("STR_REWARD_CLAIMFAILED");
			NGUITools.SetActive(m_ClaimButton, true);
		}
	}
}
