/*
 * Keeps a fixed list of achievements, read from the save when the singleton is first requested,
 * and a queue of pop-ups. Unlocks arrive through OnAchievementUnlocked, which queues a pop-up and
 * saves; friend score pop-ups share the same queue. Update reports unlocks online while the
 * pending flag is set, and shows queued pop-ups one at a time, waiting while an achievement dialog
 * is active. Save writes each achievement, then the pending flag, then the whole GameData save.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's achievements: the list, unlocks (saved through GameData, reported to Google Play when signed in,
/// else left pending), the weapon upgrade achievements and the pop-ups (achievements and friends' beaten scores)
/// shown one at a time through Dialog_Achievement. FrontEnd calls Update() every frame.
/// </summary>
public class PTAchievements
{
	/// <summary>
	/// One queued pop-up, held until Update can show it in Dialog_Achievement.
	/// </summary>
	class PopUp
	{
		public string						m_strTitle;
		public string						m_strMessage;
		public Dialog_Achievement.Style		m_eStyle;
		public float						m_fSeconds;
		public Texture						m_Texture;
	}

	/// <summary>
	/// Kept in the save; Update clears it only after a pass in which every achievement reports its
	/// unlock online.
	/// </summary>
	public bool					m_bPendingOnlineNotifications	= false;

	List<Achievement>			m_aAchievements		= new List<Achievement>();
	Queue<PopUp>				m_aPopUps			= new Queue<PopUp>();

	static PTAchievements		s_Instance			= null;

	public static PTAchievements GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new PTAchievements();
			// Load runs once, when the instance is first created, so saved state is read before
			// any caller gets the instance.
			s_Instance.Load();
		}
		return s_Instance;
	}

	PTAchievements()
	{
		// This order is the order GetAchievements returns, and the order Save, Load and online
		// reporting walk.
		m_aAchievements.Add(new Achievement_Binary("Achievement_WellConnected", "Well Connected", "Connect to Facebook", "You connected to Facebook!", 10, true));
		m_aAchievements.Add(new Achievement_Binary("Achievement_NewToys", "New Toys", "Buy a new weapon", "You bought a new weapon!", 10, true));
		m_aAchievements.Add(new Achievement_Binary("Achievement_BiggerAndBetter", "Bigger And Better", "Buy a weapon upgrade", "You upgraded a weapon!", 10, true));
		m_aAchievements.Add(new Achievement_Binary("Achievement_UpgradeX2", "Double Up", "Fully upgrade two weapons", "Two weapons fully upgraded!", 25, true));
		m_aAchievements.Add(new Achievement_Binary("Achievement_UpgradeX3", "Triple Threat", "Fully upgrade three weapons", "Three weapons fully upgraded!", 50, true));
		m_aAchievements.Add(new Achievement_Binary("Achievement_ModMinnow", "Mod Minnow", "Mod a weapon", "You modded a weapon!", 10, true));
		m_aAchievements.Add(new Achievement_Binary("Achievement_ModMogul", "Mod Mogul", "Fully mod a weapon", "You fully modded a weapon!", 25, true));
		m_aAchievements.Add(new Achievement_Binary("Achievement_ModMaster", "Mod Master", "Fully mod every weapon", "Every weapon fully modded!", 50, true));
		m_aAchievements.Add(new Achievement_Binary("Achievement_BarnStormer", "Barn Stormer", "Complete the Barn story", "You cleared the barn!", 10, true));
		m_aAchievements.Add(new Achievement_Counter("Achievement_ZombieHunter", "Zombie Hunter", "Kill 1000 zombies", "1000 zombies killed!", 25, true, 1000));
	}

	public List<Achievement> GetAchievements()
	{
		return m_aAchievements;
	}

	public Achievement GetAchievement(string strGameID)
	{
		// Linear search by game ID; an unknown ID logs an error and returns null.
		foreach (Achievement a in m_aAchievements)
		{
			if (a.GetGameID() == strGameID)
			{
				return a;
			}
		}
		Debug.LogError("PTAchievements.GetAchievement() - no achievement '" + strGameID + "'");
		return null;
	}

	// Called by Achievement_Binary.Unlock(): shows the pop-up and saves.
	public void OnAchievementUnlocked(Achievement a)
	{
		AddPopUp(a.GetName(), a.GetUnlockText(), a.GetStyle(), a.GetDisplaySeconds(), a.GetIcon());
		Save();
	}

	public void AddFriendScoreBeatPopUp(string strMessage, string strMission, Texture2D avatar)
	{
		AddPopUp(strMessage, strMission, Dialog_Achievement.Style.FriendScoreBeat, 3f, avatar);
	}

	void AddPopUp(string strTitle, string strMessage, Dialog_Achievement.Style eStyle, float fSeconds, Texture texture)
	{
		PopUp p = new PopUp();
		p.m_strTitle = strTitle;
		p.m_strMessage = strMessage;
		p.m_eStyle = eStyle;
		p.m_fSeconds = fSeconds;
		p.m_Texture = texture;
		m_aPopUps.Enqueue(p);
	}

	// Weapons fully upgraded: two and three of them unlock their achievements.
	public void UpdateWeaponUpgradeAchievements()
	{
		int iFullyUpgraded = 0;
		foreach (GameDataStoreWeaponItem w in GameData.GetInstance().GetStoreData().GetWeapons())
		{
			// Only owned weapons count. With three fully upgraded both achievements are unlocked;
			// with two, only the first.
			if (w.IsOwned() && w.IsFullyUpgraded())
			{
				++iFullyUpgraded;
			}
		}
		if (iFullyUpgraded >= 2)
		{
			(GetAchievement("Achievement_UpgradeX2") as Achievement_Binary).Unlock();
		}
		if (iFullyUpgraded >= 3)
		{
			(GetAchievement("Achievement_UpgradeX3") as Achievement_Binary).Unlock();
		}
	}

	public void ResetAchievements()
	{
		foreach (Achievement a in m_aAchievements)
		{
			a.Reset();
		}
		m_bPendingOnlineNotifications = false;
		// Pop-ups not yet shown are dropped too, so nothing from before the reset appears
		// afterwards.
		m_aPopUps.Clear();
		Save();
	}

	public void Save()
	{
		foreach (Achievement a in m_aAchievements)
		{
			a.Save();
		}
		GameData.SaveBool("Achievements.PendingOnline", m_bPendingOnlineNotifications);
		GameData.GetInstance().Save();
	}

	public void Load()
	{
		foreach (Achievement a in m_aAchievements)
		{
			a.Load();
		}
		m_bPendingOnlineNotifications = GameData.LoadBool("Achievements.PendingOnline", false);
	}

	// Every frame: report pending unlocks once signed in, and show the next pop-up when none is showing.
	public void Update()
	{
		if (m_bPendingOnlineNotifications && PTInternet.IsConnected() && PTGPGServicesManager.GetInstance().IsAuthenticated())
		{
			bool bAllReported = true;
			foreach (Achievement a in m_aAchievements)
			{
				// The &= still calls ReportUnlockOnline on every achievement after one fails, so
				// each gets a try on every pass; the flag stays set if any returns false.
				bAllReported &= a.ReportUnlockOnline();
			}
			m_bPendingOnlineNotifications = !bAllReported;
		}

		UIScreenManager screenManager = UIScreenManager.GetInstance();
		// Pop-ups wait in the queue while the dialog doesn't exist or an achievement dialog is
		// showing; at most one is dequeued per frame.
		if (m_aPopUps.Count > 0 && Dialog_Achievement.GetInstance() != null && !screenManager.IsAchievementDialogActive())
		{
			PopUp p = m_aPopUps.Dequeue();
			Dialog_Achievement.GetInstance().Setup(p.m_strTitle, p.m_strMessage, p.m_eStyle, p.m_fSeconds, p.m_Texture);
			screenManager.ActivateScreen(Dialog_Achievement.GetInstance().GetName(), EUIScreenActivate.ActivateAchievementPopUp);
		}
	}
}
