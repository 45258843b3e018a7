/*###########################################################
	Store and Delivery Classes
###########################################################*/
using UnityEngine;
using System.Collections.Generic;

public enum EWeaponClass
{
	Pistol,
	Shotgun,
	MachineGun,
	SniperRifle,
	Count,
}

// names are the stat attributes of the store XML
public enum EWeaponStat
{
	Damage,
	Clip,
	Range,
	Reload,
	Zoom,
	eWeaponStat_Count,
}

// names are the Stat attribute of <Mod>; each raises the weapon stat of the same name
public enum EWeaponModStatType
{
	Damage,
	Clip,
	Range,
	Reload,
	Zoom,
	Count,
}

// A weapon of the store XML:
// <Item ID="PistolTier1" Type="Weapon" Name="STR_..." Description="STR_...">
//   <Weapon Class="Pistol" Tier="1" CashPrice="0" GoldPrice="-1" Default="1" ReqdLevel="0" ReqdChallenge="" UnlocksPerkSlot="0"
//           ModCoinCost="500" DeliveryTimeMins="0" Damage="10" Clip="6" Range="20" Reload="1.5" Zoom="1" />
//   <Mod Stat="Damage" MaxPoints="5" PercentPerPoint="4" /> ...
//   <Upgrade ID="Body" ...> <Level .../> </Upgrade> ...
// </Item>
public class GameDataStoreWeaponItem : GameDataStoreItem
{
	EWeaponClass m_eClass;
	int m_iTier;
	bool m_bDefault;
	int m_iReqdLevel;
	string m_strReqdChallenge;
	bool m_bUnlocksPerkSlot;
	int m_iModCoinCost;
	int[] m_aPrices = new int[(int)ECurrencyType.eCurrencyType_Count];
	float[] m_aBaseStats = new float[(int)EWeaponStat.eWeaponStat_Count];
	float[] m_aUpgradedStats = new float[(int)EWeaponStat.eWeaponStat_Count];
	List<WeaponModStat> m_ModStats = new List<WeaponModStat>();
	List<GameDataStoreUpgradeItem> m_Upgrades = new List<GameDataStoreUpgradeItem>();
	GameDataStoreDelivery m_Delivery = new GameDataStoreDelivery();
	int m_iTotalModPoints;

	public GameDataStoreWeaponItem(PTXmlNode node)
		: base(node)
	{
		m_eItemType = EStoreItemType.Weapon;

		PTXmlNode nodeWeapon = node.SelectSingleNode("Weapon");
		m_eClass = (EWeaponClass)System.Enum.Parse(typeof(EWeaponClass), XmlUtil.GetString(nodeWeapon, "Class", "Pistol"));
		m_iTier = XmlUtil.GetInt(nodeWeapon, "Tier", 1);
		m_bDefault = XmlUtil.GetBool(nodeWeapon, "Default", false);
		m_iReqdLevel = XmlUtil.GetInt(nodeWeapon, "ReqdLevel", 0);
		m_strReqdChallenge = XmlUtil.GetString(nodeWeapon, "ReqdChallenge", string.Empty);
		m_bUnlocksPerkSlot = XmlUtil.GetBool(nodeWeapon, "UnlocksPerkSlot", false);
		m_iModCoinCost = XmlUtil.GetInt(nodeWeapon, "ModCoinCost", 500);

		m_aPrices[(int)ECurrencyType.eCurrencyType_Coins] = XmlUtil.GetInt(nodeWeapon, "CashPrice", -1);
		m_aPrices[(int)ECurrencyType.eCurrencyType_Gold] = XmlUtil.GetInt(nodeWeapon, "GoldPrice", -1);
		m_aPrices[(int)ECurrencyType.eCurrencyType_Mods] = -1;

		for (int i = 0; i < (int)EWeaponStat.eWeaponStat_Count; i++)
		{
			m_aBaseStats[i] = XmlUtil.GetFloat(nodeWeapon, ((EWeaponStat)i).ToString(), 0);
		}

		foreach (PTXmlNode nodeMod in node.SelectNodes("Mod"))
		{
			WeaponModStat mod = new WeaponModStat();
			mod.SetStatType(XmlUtil.GetString(nodeMod, "Stat", string.Empty));
			mod.iMaxPoints = XmlUtil.GetInt(nodeMod, "MaxPoints", 5);
			mod.fPercentPerPoint = XmlUtil.GetFloat(nodeMod, "PercentPerPoint", 5);
			m_ModStats.Add(mod);
		}

		foreach (PTXmlNode nodeUpgrade in node.SelectNodes("Upgrade"))
		{
			m_Upgrades.Add(new GameDataStoreUpgradeItem(this, nodeUpgrade));
		}

		m_Delivery.Init(this, nodeWeapon);
		CalcUpgradedStats();
	}

	public EWeaponClass GetWeaponClass()
	{
		return m_eClass;
	}

	public int GetTier()
	{
		return m_iTier;
	}

	public List<GameDataStoreUpgradeItem> GetUpgrades()
	{
		return m_Upgrades;
	}

	public GameDataStoreUpgradeItem GetUpgrade(string strID)
	{
		foreach (GameDataStoreUpgradeItem upg in m_Upgrades)
		{
			if (upg.GetID() == strID)
			{
				return upg;
			}
		}
		return null;
	}

	public string GetModSavePrefix()
	{
		return "StoreData." + m_strID + ".Mod.";
	}

	public override void ResetProgress()
	{
		m_Delivery.ResetProgress();
		foreach (GameDataStoreUpgradeItem upg in m_Upgrades)
		{
			upg.ResetProgress();
		}
		foreach (WeaponModStat mod in m_ModStats)
		{
			mod.iPoints = 0;
		}
		CalcTotalModPoints();
		CalcUpgradedStats();
	}

	public override void Load()
	{
		m_Delivery.Load();
		foreach (GameDataStoreUpgradeItem upg in m_Upgrades)
		{
			upg.Load();
		}
		foreach (WeaponModStat mod in m_ModStats)
		{
			mod.Load(GetModSavePrefix());
		}
		CalcTotalModPoints();
		CalcUpgradedStats();
	}

	public override void Save()
	{
		m_Delivery.Save();
		foreach (GameDataStoreUpgradeItem upg in m_Upgrades)
		{
			upg.Save();
		}
		foreach (WeaponModStat mod in m_ModStats)
		{
			mod.Save(GetModSavePrefix());
		}
	}

	// owned: a default weapon, or bought and delivered
	public bool IsOwned()
	{
		return m_bDefault || m_Delivery.IsDelivered();
	}

	protected override GameDataStoreDelivery GetPendingDelivery()
	{
		return m_Delivery;
	}

	protected override void OnDelivered()
	{
		GameData.GetInstance().GetPlayerData().SetActiveWeapon(this);
	}

	public override int GetStorePrice(ECurrencyType eCurr)
	{
		return m_aPrices[(int)eCurr];
	}

	public override bool IsPurchasable()
	{
		return !IsOwned() && !m_Delivery.IsPurchased() && !IsLevelLocked() && !IsChallengeLocked();
	}

	public override void Buy()
	{
		m_Delivery.Buy();
	}

	// granted without payment (a deal): bought and delivered at once
	public void Grant()
	{
		m_Delivery.Buy();
		m_Delivery.DeliverNow();
	}

	public bool IsLevelLocked()
	{
		return GameData.GetInstance().GetPlayerData().GetCurrentLevel() + 1 < m_iReqdLevel && !GameData.GetInstance().GetUnlockCheat();
	}

	public int GetLockedUntilLevel()
	{
		return m_iReqdLevel;
	}

	public GameDataChallenge GetLockedUntilChallenge()
	{
		if (string.IsNullOrEmpty(m_strReqdChallenge))
		{
			return null;
		}
		return GameData.GetInstance().FindChallengeByID(m_strReqdChallenge, false);
	}

	public bool IsChallengeLocked()
	{
		GameDataChallenge chal = GetLockedUntilChallenge();
		return chal != null && !chal.IsCompleted() && !GameData.GetInstance().GetUnlockCheat();
	}

	public bool UnlocksPerkSlot()
	{
		return m_bUnlocksPerkSlot;
	}

	// mods
	public List<WeaponModStat> GetModStats()
	{
		return m_ModStats;
	}

	// the coin cost of the next point of a mod: grows with the points it has
	public int GetModCoinCost(EWeaponModStatType eType)
	{
		foreach (WeaponModStat mod in m_ModStats)
		{
			if (mod.eType == eType)
			{
				return m_iModCoinCost * (mod.iPoints + 1);
			}
		}
		return m_iModCoinCost;
	}

	public int CalcTotalModPoints()
	{
		m_iTotalModPoints = 0;
		foreach (WeaponModStat mod in m_ModStats)
		{
			m_iTotalModPoints += mod.iPoints;
		}
		CalcUpgradedStats();
		return m_iTotalModPoints;
	}

	public int GetTotalModPoints()
	{
		return m_iTotalModPoints;
	}

	public bool IsFullyModded()
	{
		foreach (WeaponModStat mod in m_ModStats)
		{
			if (mod.iPoints < mod.iMaxPoints)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsFullyUpgraded()
	{
		foreach (GameDataStoreUpgradeItem upg in m_Upgrades)
		{
			if (upg.GetCurrentLevel() < upg.GetNumLevels())
			{
				return false;
			}
		}
		return true;
	}

	// stats: base + delivered upgrades, raised by the mod points' percentages
	public void CalcUpgradedStats()
	{
		for (int i = 0; i < (int)EWeaponStat.eWeaponStat_Count; i++)
		{
			float fValue = m_aBaseStats[i];
			foreach (GameDataStoreUpgradeItem upg in m_Upgrades)
			{
				fValue += upg.GetStatBonus((EWeaponStat)i);
			}
			foreach (WeaponModStat mod in m_ModStats)
			{
				if ((int)mod.eType == i)
				{
					fValue *= 1.0f + (mod.iPoints * mod.fPercentPerPoint) / 100.0f;
				}
			}
			m_aUpgradedStats[i] = fValue;
		}
	}

	public float GetStatValue(EWeaponStat eStat)
	{
		return m_aUpgradedStats[(int)eStat];
	}

	public string GetStatString(EWeaponStat eStat)
	{
		return FormatStat(m_aUpgradedStats[(int)eStat]);
	}

	public string GetMaxUpgradeStatBonusString(EWeaponStat eStat)
	{
		float fBonus = 0.0f;
		foreach (GameDataStoreUpgradeItem upg in m_Upgrades)
		{
			fBonus += upg.GetMaxStatBonus(eStat);
		}
		return FormatStatBonus(fBonus);
	}

	public static string FormatStat(float fValue)
	{
		return fValue.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
	}

	public static string FormatStatBonus(float fBonus)
	{
		if (fBonus == 0.0f)
		{
			return string.Empty;
		}
		return (fBonus > 0.0f ? "+" : string.Empty) + FormatStat(fBonus);
	}
}
