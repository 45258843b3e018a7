/*###########################################################
	Store and Delivery Classes
###########################################################*/
using UnityEngine;
using System.Collections.Generic;

// An upgrade of a weapon (Body, Clip, Sights): <Upgrade ID="Body" Name="STR_..." ReqdChallenge="..."> <Level .../> ... </Upgrade>
// Its current level is the number of levels delivered; the next level is bought and then delivered.
public class GameDataStoreUpgradeItem : GameDataStoreItem
{
	GameDataStoreWeaponItem m_Weapon;
	string m_strReqdChallenge;
	List<GameDataStoreUpgradeLevel> m_Levels = new List<GameDataStoreUpgradeLevel>();

	public GameDataStoreUpgradeItem(GameDataStoreWeaponItem weapon, PTXmlNode node)
		: base(node)
	{
		m_eItemType = EStoreItemType.Upgrade;
		m_Weapon = weapon;
		m_strReqdChallenge = XmlUtil.GetString(node, "ReqdChallenge", null);

		int iLevel = 0;
		foreach (PTXmlNode nodeLevel in node.SelectNodes("Level"))
		{
			m_Levels.Add(new GameDataStoreUpgradeLevel(this, iLevel, nodeLevel));
			m_aLevelDeliveries.Add(m_Levels[iLevel].m_Delivery);
			iLevel++;
		}
	}

	public GameDataStoreWeaponItem GetWeapon()
	{
		return m_Weapon;
	}

	public string GetReqdChallenge()
	{
		return m_strReqdChallenge;
	}

	public string GetSavePrefix()
	{
		return "StoreData." + m_Weapon.GetID() + "." + m_strID;
	}

	GameDataStoreUpgradeLevel GetNextLevel()
	{
		int iLevel = GetCurrentLevel();
		return (iLevel < m_Levels.Count) ? m_Levels[iLevel] : null;
	}

	protected override void OnDelivered()
	{
		m_Weapon.CalcUpgradedStats();
	}

	public override string GetStoreDescription()
	{
		GameDataStoreUpgradeLevel lvl = GetNextLevel();
		return (lvl != null) ? Text.Get(lvl.m_strDescription) : Text.Get("STR_WEAPONUPGRADE_FULLYUPGRADED");
	}

	public override int GetStorePrice(ECurrencyType eCurr)
	{
		GameDataStoreUpgradeLevel lvl = GetNextLevel();
		return (lvl != null) ? lvl.m_aPrices[(int)eCurr] : -1;
	}

	public override bool IsPurchasable()
	{
		return m_Weapon.IsOwned() && GetNextLevel() != null && !IsAwaitingDelivery();
	}

	public override string GetCurrentStateString()
	{
		return string.Format("{0}/{1}", GetCurrentLevel(), GetNumLevels());
	}

	public override void Buy()
	{
		GameDataStoreUpgradeLevel lvl = GetNextLevel();
		if (lvl != null)
		{
			lvl.m_Delivery.Buy();
			if (lvl.m_Delivery.IsDelivered())
			{
				OnDelivered();
			}
		}
	}

	// the stat bonus of all delivered levels
	public float GetStatBonus(EWeaponStat eStat)
	{
		float fBonus = 0.0f;
		int iLevel = GetCurrentLevel();
		for (int i = 0; i < iLevel; i++)
		{
			fBonus += m_Levels[i].m_aWeaponStatUpgrades[(int)eStat];
		}
		return fBonus;
	}

	// the stat bonus of every level
	public float GetMaxStatBonus(EWeaponStat eStat)
	{
		float fBonus = 0.0f;
		foreach (GameDataStoreUpgradeLevel lvl in m_Levels)
		{
			fBonus += lvl.m_aWeaponStatUpgrades[(int)eStat];
		}
		return fBonus;
	}

	// "+n" for what the next level adds to the stat, empty when it adds nothing
	public string GetNextStatBonusString(EWeaponStat eStat)
	{
		GameDataStoreUpgradeLevel lvl = GetNextLevel();
		if (lvl == null)
		{
			return string.Empty;
		}
		return GameDataStoreWeaponItem.FormatStatBonus(lvl.m_aWeaponStatUpgrades[(int)eStat]);
	}

	// the UpgradeValue of the highest delivered level (0 when none)
	public int GetUpgradeValue()
	{
		int iLevel = GetCurrentLevel();
		return (iLevel > 0) ? m_Levels[iLevel - 1].m_iUpgradeValue : 0;
	}
}
