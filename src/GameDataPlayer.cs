/*
 * Holds the player's persistent state and turns challenge results into XP and levels. That state
 * covers three currency balances, XP and level, the new game flag, the avatar, the kill count, the
 * active weapon of each class and the lockouts. Balances are indexed by the currency enum's value
 * and are kept at zero or above. Load reads each value under a "Player." key and resolves saved
 * weapon IDs through the store, and Save writes them back. AwardXP climbs GameDataLevelling's
 * cumulative XP thresholds, calling OnLevelUp for each level gained.
 */
using UnityEngine;
using System.Collections.Generic;

// Cash/Coins, Gold and ModPoints/Mods name the same three currencies; Invalid is outside the indices
public enum ECurrencyType
{
	Invalid = -1,
	Cash = 0,
	/// <summary>
	/// Each index carries two names, and the save keys built with ToString use whichever name the
	/// runtime returns for that value.
	/// </summary>
	eCurrencyType_Coins = 0,
	Gold = 1,
	eCurrencyType_Gold = 1,
	ModPoints = 2,
	eCurrencyType_Mods = 2,
	/// <summary>
	/// The count gives the balance array its size of 3.
	/// </summary>
	eCurrencyType_Count = 3,
}

// features locked until a challenge is reached (the level XML's <Lockout Type="..." Challenge="..." />)
public enum EPlayerLockouts
{
	OnlineChallenges,
	Count,
}

// The player: currencies, XP and level, active weapons, new game flag, lockouts, avatar, zombies killed
public class GameDataPlayer
{
	int[] m_aCurrency = new int[(int)ECurrencyType.eCurrencyType_Count];
	int m_iXP;
	int m_iLevel;
	bool m_bNewGame = true;
	int m_iSelectedAvatar;
	int m_iZombiesKilled;
	Dictionary<EWeaponClass, GameDataStoreWeaponItem> m_ActiveWeapons = new Dictionary<EWeaponClass, GameDataStoreWeaponItem>();
	/// <summary>
	/// A slot stays null until SetLockout fills it, and IsLockedOut treats null as not locked.
	/// </summary>
	GameDataPlayerLockout[] m_aLockouts = new GameDataPlayerLockout[(int)EPlayerLockouts.Count];

	public void ResetProgress()
	{
		for (int i = 0; i < m_aCurrency.Length; i++)
		{
			m_aCurrency[i] = 0;
		}
		// Starting amounts come from GameDataLevelling, so the levelling XML must be loaded first
		// or they are zero.
		m_aCurrency[(int)ECurrencyType.Cash] = GameDataLevelling.GetStartingCurrency(ECurrencyType.Cash);
		m_aCurrency[(int)ECurrencyType.Gold] = GameDataLevelling.GetStartingCurrency(ECurrencyType.Gold);
		m_aCurrency[(int)ECurrencyType.ModPoints] = GameDataLevelling.GetStartingCurrency(ECurrencyType.ModPoints);
		m_iXP = 0;
		m_iLevel = 0;
		m_bNewGame = true;
		m_iSelectedAvatar = 0;
		m_iZombiesKilled = 0;
		m_ActiveWeapons.Clear();
	}

	public void Load()
	{
		for (int i = 0; i < m_aCurrency.Length; i++)
		{
			// The default is the current value, so a missing key keeps the amount ResetProgress
			// set.
			m_aCurrency[i] = GameData.LoadInt("Player.Currency." + ((ECurrencyType)i).ToString(), m_aCurrency[i]);
		}
		m_iXP = GameData.LoadInt("Player.XP", 0);
		m_iLevel = GameData.LoadInt("Player.Level", 0);
		m_bNewGame = GameData.LoadBool("Player.NewGame", true);
		m_iSelectedAvatar = GameData.LoadInt("Player.Avatar", 0);
		m_iZombiesKilled = GameData.LoadInt("Player.ZombiesKilled", 0);

		m_ActiveWeapons.Clear();
		// The store must already be loaded; a missing or unknown ID leaves the class without an
		// entry, so GetActiveWeapon falls back to a default.
		GameDataStore store = GameData.GetInstance().GetStoreData();
		for (int i = 0; i < (int)EWeaponClass.Count; i++)
		{
			string strID = GameData.LoadString("Player.ActiveWeapon." + ((EWeaponClass)i).ToString(), null);
			GameDataStoreWeaponItem weapon = (strID != null) ? store.GetWeapon(strID) : null;
			if (weapon != null)
			{
				m_ActiveWeapons[(EWeaponClass)i] = weapon;
			}
		}
	}

	public void Save()
	{
		for (int i = 0; i < m_aCurrency.Length; i++)
		{
			GameData.SaveInt("Player.Currency." + ((ECurrencyType)i).ToString(), m_aCurrency[i]);
		}
		GameData.SaveInt("Player.XP", m_iXP);
		GameData.SaveInt("Player.Level", m_iLevel);
		GameData.SaveBool("Player.NewGame", m_bNewGame);
		GameData.SaveInt("Player.Avatar", m_iSelectedAvatar);
		GameData.SaveInt("Player.ZombiesKilled", m_iZombiesKilled);
		foreach (KeyValuePair<EWeaponClass, GameDataStoreWeaponItem> kv in m_ActiveWeapons)
		{
			// Only classes that have an entry in the dictionary are written.
			GameData.SaveString("Player.ActiveWeapon." + kv.Key.ToString(), kv.Value.GetID());
		}
	}

	// currencies
	public int GetCurrentCurrency(ECurrencyType eType)
	{
		return m_aCurrency[(int)eType];
	}

	public void SetCurrentCurrency(ECurrencyType eType, int iAmount)
	{
		m_aCurrency[(int)eType] = Mathf.Max(0, iAmount);
	}

	// bLog: report the award to analytics
	public void AddCurrency(ECurrencyType eType, int iAmount, bool bLog)
	{
		// A balance of 5 plus -8 becomes 0, yet the analytics event logs an Amount of -8 and a
		// Total of 0.
		m_aCurrency[(int)eType] = Mathf.Max(0, m_aCurrency[(int)eType] + iAmount);

		if (bLog && iAmount != 0)
		{
			Dictionary<string, string> dictParameters = new Dictionary<string, string>();
			dictParameters.Add("Currency", eType.ToString());
			dictParameters.Add("Amount", iAmount.ToString());
			dictParameters.Add("Total", m_aCurrency[(int)eType].ToString());
			PTAnalytics.LogEventWithParameters("G_CurrencyAwarded", dictParameters);
		}
	}

	public void DecrementCurrentCurrency(ECurrencyType eType, int iAmount)
	{
		m_aCurrency[(int)eType] = Mathf.Max(0, m_aCurrency[(int)eType] - iAmount);
	}

	// XP and level (0 based; shown +1)
	public int GetCurrentLevel()
	{
		return m_iLevel;
	}

	// XP for a finished challenge: iXPPerStar for each star earned, and again for each star earned for the first time;
	// a point for each 1000 of the score. Levels up (gold reward, energy refill) as the XP passes each level. Returns the XP awarded.
	public int AwardXP(int iScore, int iXPPerStar, int iPreviousStars, int iStars)
	{
		// With 10 XP per star, 1 previous star, 3 stars and a score of 25400, this gives 30 + 20 +
		// 25 = 75.
		int iXP = iXPPerStar * iStars + iXPPerStar * Mathf.Max(0, iStars - iPreviousStars) + iScore / 1000;
		m_iXP += iXP;

		// Each m_iBaseXP is a running sum: deltas 100, 200 and 300 give bases 100, 300 and 600.
		// From level 0, 350 XP reaches level 1 and 600 reaches level 2 in one call, and the loop
		// stops at the last level.
		while (m_iLevel < GameDataLevelling.GetNumPlayerLevels() - 1 && m_iXP >= GameDataLevelling.GetPlayerLevel(m_iLevel + 1).m_iBaseXP)
		{
			m_iLevel++;
			OnLevelUp();
		}

		return iXP;
	}

	void OnLevelUp()
	{
		// The gold reward is that of the level just reached.
		PlayerLevel lvl = GameDataLevelling.GetPlayerLevel(m_iLevel);
		AddCurrency(ECurrencyType.Gold, lvl.m_iGoldReward, true);
		GameData.GetInstance().GetEnergy().RefillEnergy(true);

		Dictionary<string, string> dictParameters = new Dictionary<string, string>();
		dictParameters.Add("PlayerLevel", (m_iLevel + 1).ToString());
		PTAnalytics.LogEventWithParameters("G_LevelUp", dictParameters);
	}

	// debug: moves the level by iDelta, XP to the start of that level
	public void PlayerLevelCheat(int iDelta)
	{
		// The level is clamped to the table, and XP becomes that level's base, which for level 0
		// is the first entry's delta, not 0.
		m_iLevel = Mathf.Clamp(m_iLevel + iDelta, 0, GameDataLevelling.GetNumPlayerLevels() - 1);
		m_iXP = GameDataLevelling.GetPlayerLevel(m_iLevel).m_iBaseXP;
	}

	// new game
	public bool IsNewGame()
	{
		return m_bNewGame;
	}

	public void SetNewGame(bool bNewGame)
	{
		m_bNewGame = bNewGame;
	}

	// avatar
	public int GetSelectedAvatar()
	{
		return m_iSelectedAvatar;
	}

	// score (the best scores of all challenges) and zombies
	public int GetCurrentScore()
	{
		int iScore = 0;
		foreach (GameDataChallenge chal in GameData.GetInstance().GetAllChallenges())
		{
			// Only challenges flagged for the mission totals add their best scores.
			if (chal.IncludeInMissionTotals())
			{
				iScore += chal.GetBestScore();
			}
		}
		return iScore;
	}

	public int GetZombiesKilled()
	{
		return m_iZombiesKilled;
	}

	// the positional ID of the furthest unlocked challenge
	public int GetHighestLevelUnlocked()
	{
		int iHighest = 0;
		foreach (GameDataChallenge chal in GameData.GetInstance().GetAllChallenges())
		{
			// Returns 0 when no challenge is unlocked.
			if (chal.IsUnlocked() && chal.GetPositionalID() > iHighest)
			{
				iHighest = chal.GetPositionalID();
			}
		}
		return iHighest;
	}

	// weapons
	public GameDataStoreWeaponItem GetActiveWeapon(EWeaponClass eClass)
	{
		GameDataStoreWeaponItem weapon;
		// A saved choice is used only while it is still owned.
		if (m_ActiveWeapons.TryGetValue(eClass, out weapon) && weapon.IsOwned())
		{
			return weapon;
		}

		// the default weapon of the class
		foreach (GameDataStoreWeaponItem w in GameData.GetInstance().GetStoreData().GetWeapons())
		{
			if (w.GetWeaponClass() == eClass && w.IsOwned())
			{
				return w;
			}
		}
		return null;
	}

	public void SetActiveWeapon(GameDataStoreWeaponItem weapon)
	{
		if (weapon != null)
		{
			m_ActiveWeapons[weapon.GetWeaponClass()] = weapon;
		}
	}

	public void RefreshWeaponStats()
	{
		// Deliveries are checked before each weapon's upgraded stats are recalculated.
		GameData.GetInstance().GetStoreData().CheckDeliveries();
		foreach (GameDataStoreWeaponItem weapon in GameData.GetInstance().GetStoreData().GetWeapons())
		{
			weapon.CalcUpgradedStats();
		}
	}

	// lockouts
	public void SetLockout(EPlayerLockouts eLockout, GameDataPlayerLockout lockout)
	{
		m_aLockouts[(int)eLockout] = lockout;
	}

	public void RefreshLockouts()
	{
		foreach (GameDataPlayerLockout lockout in m_aLockouts)
		{
			if (lockout != null)
			{
				lockout.Refresh();
			}
		}
	}

	/// <summary>
	/// This method is static, so it reads the lockouts of the GameData singleton's player rather
	/// than those of any instance it is called through.
	/// </summary>
	public static bool IsLockedOut(EPlayerLockouts eLockout)
	{
		GameDataPlayerLockout lockout = GameData.GetInstance().GetPlayerData().m_aLockouts[(int)eLockout];
		return lockout != null && lockout.IsLocked();
	}
}
