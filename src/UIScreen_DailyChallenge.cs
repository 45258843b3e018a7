// The daily challenge: its name and the time left today. Play makes it the current challenge and starts it as the
// challenge details' Play does, once the gold a replay costs is there; the mission and its perk select follow.
public class UIScreen_DailyChallenge : UIScreen
{
	public UILabel m_NameLabel;
	public UILabel m_TimeLeftLabel;

	public override void Process(float fTimeStep)
	{
		GameDataDailyChallenge daily = GameData.GetInstance().GetDailyData();
		System.TimeSpan ts = daily.GetTimeRemaining();
		m_NameLabel.text = daily.GetChallenge().GetName().ToUpper();
		m_TimeLeftLabel.text = string.Format("{0} {1:D2}:{2:D2}:{3:D2}", Text.Get("STR_ONLINECHALLENGE_ENDSIN"), ts.Hours, ts.Minutes, ts.Seconds);
	}

	public override void ButtonPressed(string strButton)
	{
		if (strButton == "Back" || strButton == "HWBack")
		{
			m_ScreenManager.Back();
		}
	}

	public void PlayButtonPressed()
	{
		GameDataChallenge chal = GameData.GetInstance().GetDailyData().GetChallenge();
		Energy energy = GameData.GetInstance().GetEnergy();
		int iGoldCost = chal.GetGoldCost();
		if (GameData.GetInstance().GetPlayerData().GetCurrentCurrency(ECurrencyType.Gold) < iGoldCost)
		{
			PTPurchaseHelper.NotEnoughPrompt(ECurrencyType.Gold, iGoldCost);
		}
		else if (energy.GetCurrentEnergy() >= chal.GetEnergyCost())
		{
			Globals.SetNextLevel(chal);
			m_ScreenManager.ActivateScreen(null, EUIScreenActivate.ExitUI);
		}
		else
		{
			energy.PromptForEnergyRefill();
		}
	}
}
