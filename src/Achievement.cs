using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One achievement: its texts, score value, unlock state (saved through GameData) and how its pop-up looks.
/// Achievement_Binary unlocks at once, Achievement_Counter when its count reaches the target.
/// </summary>
public class Achievement
{
	// Game id -> Google Play achievement id (the ids are set up in the Play console under the game's ids).
	protected static Dictionary<string, string> s_AchievementMapping = new Dictionary<string, string>();

	protected string			m_strGameID;
	protected string			m_strName;
	protected string			m_strDescription;
	protected string			m_strUnlockText;
	protected int				m_iValue;
	protected Dialog_Achievement.Style	m_eStyle;
	protected float				m_fDisplaySeconds;
	protected Texture2D			m_Icon;
	protected bool				m_bUnlocked			= false;

	public Achievement(string strGameID, string strName, string strDescription, string strUnlockText, int iValue, bool bVisible, Dialog_Achievement.Style eStyle, float fDisplaySeconds, Texture2D icon)
	{
		m_strGameID = strGameID;
		m_strName = strName;
		m_strDescription = strDescription;
		m_strUnlockText = strUnlockText;
		m_iValue = iValue;
		m_eStyle = eStyle;
		m_fDisplaySeconds = fDisplaySeconds;
		m_Icon = icon;
		if (!s_AchievementMapping.ContainsKey(strGameID))
		{
			s_AchievementMapping[strGameID] = strGameID;
		}
	}

	public string GetGameID()				{ return m_strGameID; }
	public string GetName()					{ return m_strName; }
	public string GetDescription()			{ return m_strDescription; }
	public string GetUnlockText()			{ return m_strUnlockText; }
	public int GetValue()					{ return m_iValue; }
	public bool IsUnlocked()				{ return m_bUnlocked; }
	public Dialog_Achievement.Style GetStyle()	{ return m_eStyle; }
	public float GetDisplaySeconds()		{ return m_fDisplaySeconds; }
	public Texture2D GetIcon()				{ return m_Icon; }

	public virtual void Reset()
	{
		m_bUnlocked = false;
	}

	public virtual bool IsIncremental()
	{
		return false;
	}

	public virtual float PercentComplete()
	{
		return m_bUnlocked ? 100f : 0f;
	}

	protected string GetSaveLoadKey()
	{
		return "Achievement." + m_strGameID;
	}

	public virtual void Save()
	{
		GameData.SaveBool(GetSaveLoadKey() + ".unlocked", m_bUnlocked);
	}

	public virtual void Load()
	{
		m_bUnlocked = GameData.LoadBool(GetSaveLoadKey() + ".unlocked", false);
	}

	// Reports an unlocked achievement to Google Play; false when it has to wait (offline or not signed in).
	public bool ReportUnlockOnline()
	{
		string strAchievementID;
		if (!m_bUnlocked || !s_AchievementMapping.TryGetValue(m_strGameID, out strAchievementID))
		{
			return true;
		}
		if (PTInternet.IsConnected() && PTGPGServicesManager.GetInstance().IsAuthenticated())
		{
			Debug.Log("Achievement.ReportUnlockOnline() - achievementID " + strAchievementID);
			PlayGameServices.unlockAchievement(strAchievementID, false);
			return true;
		}
		return false;
	}
}
