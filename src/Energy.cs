using UnityEngine;
using System.Collections.Generic;

// The player's energy (stamina): missions use it, it comes back one segment at a time, gold refills it
public class Energy
{
	const int c_iMaxEnergy = 5;
	const int c_iSegmentMinutes = 10;
	const int c_iRefillCostGold = 10;

	int m_iCurrentEnergy = c_iMaxEnergy;
	System.DateTime m_NextSegmentTime = System.DateTime.MinValue;	// UTC time the next segment comes back (while not full)

	public void ResetProgress()
	{
		m_iCurrentEnergy = c_iMaxEnergy;
		m_NextSegmentTime = System.DateTime.MinValue;
	}

	public void Load()
	{
		m_iCurrentEnergy = GameData.LoadInt("Energy.Current", c_iMaxEnergy);
		string strTime = GameData.LoadString("Energy.NextSegmentTime", null);
		m_NextSegmentTime = string.IsNullOrEmpty(strTime) ? System.DateTime.MinValue : System.DateTime.FromBinary(System.Convert.ToInt64(strTime));
		Regain();
	}

	public void Save()
	{
		GameData.SaveInt("Energy.Current", m_iCurrentEnergy);
		GameData.SaveString("Energy.NextSegmentTime", m_NextSegmentTime.ToBinary().ToString());
	}

	static System.DateTime Now()
	{
		return PTServerTime.GetDeviceDateTimeUTC();
	}

	// gives back the segments whose time has come
	void Regain()
	{
		if (m_iCurrentEnergy >= c_iMaxEnergy)
		{
			return;
		}

		System.DateTime dtNow = Now();
		if (m_NextSegmentTime == System.DateTime.MinValue || m_NextSegmentTime > dtNow.AddMinutes(c_iSegmentMinutes))
		{
			m_NextSegmentTime = dtNow.AddMinutes(c_iSegmentMinutes);
		}

		while (m_iCurrentEnergy < c_iMaxEnergy && m_NextSegmentTime <= dtNow)
		{
			m_iCurrentEnergy++;
			m_NextSegmentTime = m_NextSegmentTime.AddMinutes(c_iSegmentMinutes);
		}
	}

	public int GetCurrentEnergy()
	{
		Regain();
		return m_iCurrentEnergy;
	}

	public int GetMaxEnergy()
	{
		return c_iMaxEnergy;
	}

	public int GetRefillCostGold()
	{
		return c_iRefillCostGold;
	}

	public System.TimeSpan GetTimeToNextSegment()
	{
		Regain();
		if (m_iCurrentEnergy >= c_iMaxEnergy)
		{
			return System.TimeSpan.Zero;
		}
		return m_NextSegmentTime - Now();
	}

	// "mm:ss" until the next segment comes back
	public string GetTimeUntilNextSegment()
	{
		System.TimeSpan ts = GetTimeToNextSegment();
		if (ts < System.TimeSpan.Zero)
		{
			ts = System.TimeSpan.Zero;
		}
		return string.Format("{0:D2}:{1:D2}", (int)ts.TotalMinutes, ts.Seconds);
	}

	// false (and nothing used) when there isn't enough
	public bool UseEnergy(int iAmount)
	{
		Regain();
		if (m_iCurrentEnergy < iAmount)
		{
			return false;
		}

		bool bWasFull = m_iCurrentEnergy >= c_iMaxEnergy;
		m_iCurrentEnergy -= iAmount;
		if (bWasFull && m_iCurrentEnergy < c_iMaxEnergy)
		{
			m_NextSegmentTime = Now().AddMinutes(c_iSegmentMinutes);
		}
		return true;
	}

	public void AddEnergy(int iAmount)
	{
		Regain();
		m_iCurrentEnergy = Mathf.Min(m_iCurrentEnergy + iAmount, c_iMaxEnergy);
		if (m_iCurrentEnergy >= c_iMaxEnergy)
		{
			m_NextSegmentTime = System.DateTime.MinValue;
		}
	}

	// bLevelUp: the refill a level up gives
	public void RefillEnergy(bool bLevelUp)
	{
		m_iCurrentEnergy = c_iMaxEnergy;
		m_NextSegmentTime = System.DateTime.MinValue;
	}

	// analytics for a refill (gold, video ...)
	public void RefillEvent(int iOldEnergy, string strSource)
	{
		Dictionary<string, string> dictParameters = new Dictionary<string, string>();
		dictParameters.Add("Source", strSource);
		dictParameters.Add("OldStamina", iOldEnergy.ToString());
		dictParameters.Add("NewStamina", GetCurrentEnergy().ToString());
		dictParameters.Add("PlayerLevel", (GameData.GetInstance().GetPlayerData().GetCurrentLevel() + 1).ToString());
		PTAnalytics.LogEventWithParameters("G_StaminaRefill", dictParameters);
	}

	// not enough energy for a mission: offer the refill screen
	public void PromptForEnergyRefill()
	{
		DisplayRefillScreen();
	}

	public static void DisplayRefillScreen()
	{
		UIScreenManager.GetInstance().ActivateScreen("RefillEnergy", EUIScreenActivate.ActivateModalDialog);
	}
}
