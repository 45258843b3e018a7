/*###########################################################
	Store and Delivery Classes
###########################################################*/
using UnityEngine;
using System.Collections.Generic;

// A perk (gadget) of the store XML, upgraded level by level:
// <Item ID="Perk_Grenades" Type="Perk" Name="STR_..." Icon="...">
//   <Perk Perk="Grenades" ReqdLevel="0" PerkPrice="200" Damage="50" Quantity="2" />
//   <Level CashPrice="2000" GoldPrice="-1" DeliveryTimeMins="30" GoldDeliveryCharge="5" SingleGoldUnitTimeValue="300" PerkPrice="250" Damage="25" /> ...
// </Item>
public class GameDataStorePerkItem : GameDataStoreItem
{
	EPerk m_ePerk;
	int m_iReqdLevel;
	int m_iBasePerkPrice;
	float[] m_aBaseStats = new float[(int)EPerkStat.eWeaponStat_Count];
	List<GameDataStorePerkUpgradeLevel> m_Levels = new List<GameDataStorePerkUpgradeLevel>();

	public GameDataStorePerkItem(PTXmlNode node)
		: base(node)
	{
		m_eItemType = EStoreItemType.Perk;

		PTXmlNode nodePerk = node.SelectSingleNode("Perk");
		m_ePerk = (EPerk)System.Enum.Parse(typeof(EPerk), XmlUtil.GetString(nodePerk, "Perk", "Grenades"));
		m_iReqdLevel = XmlUtil.GetInt(nodePerk, "ReqdLevel", 0);
		m_iBasePerkPrice = XmlUtil.GetInt(nodePerk, "PerkPrice", 0);
		for (int i = 0; i < (int)EPerkStat.eWeaponStat_Count; i++)
		{
			m_aBaseStats[i] = XmlUtil.GetFloat(nodePerk, ((EPerkStat)i).ToString(), 0);
		}
		if (m_aBaseStats[(int)EPerkStat.eWeaponStat_MPSMultiplier] <= 0)
		{
			m_aBaseStats[(int)EPerkStat.eWeaponStat_MPSMultiplier] = 1.0f;
		}

		int iLevel = 0;
		foreach (PTXmlNode nodeLevel in node.SelectNodes("Level"))
		{
			m_Levels.Add(new GameDataStorePerkUpgradeLevel(this, iLevel, nodeLevel));
			m_aLevelDeliveries.Add(m_Levels[iLevel].m_Delivery);
			iLevel++;
		}
	}

	public EPerk GetPerk()
	{
		return m_ePerk;
	}

	public int GetReqdLevel()
	{
		return m_iReqdLevel;
	}

	GameDataStorePerkUpgradeLevel GetNextLevel()
	{
		int iLevel = GetCurrentLevel();
		return (iLevel < m_Levels.Count) ? m_Levels[iLevel] : null;
	}

	public override int GetStorePrice(ECurrencyType eCurr)
	{
		GameDataStorePerkUpgradeLevel lvl = GetNextLevel();
		return (lvl != null) ? lvl.m_aPrices[(int)eCurr] : -1;
	}

	public override bool IsPurchasable()
	{
		GameDataStorePerkUpgradeLevel lvl = GetNextLevel();
		return lvl != null && !IsAwaitingDelivery() && GameData.GetInstance().GetPlayerData().GetCurrentLevel() + 1 >= lvl.m_iReqdLevel;
	}

	public override void Buy()
	{
		GameDataStorePerkUpgradeLevel lvl = GetNextLevel();
		if (lvl != null)
		{
			lvl.m_Delivery.Buy();
		}
	}

	// base value, raised by every delivered level (the multiplier multiplies)
	public float GetStatValue(EPerkStat eStat)
	{
		float fValue = m_aBaseStats[(int)eStat];
		int iLevel = GetCurrentLevel();
		for (int i = 0; i < iLevel; i++)
		{
			if (eStat == EPerkStat.eWeaponStat_MPSMultiplier)
			{
				fValue *= m_Levels[i].m_aPerkStatUpgrades[(int)eStat];
			}
			else
			{
				fValue += m_Levels[i].m_aPerkStatUpgrades[(int)eStat];
			}
		}
		return fValue;
	}

	// the price of taking the perk into a mission
	public int GetPerkPrice()
	{
		int iPrice = m_iBasePerkPrice;
		int iLevel = GetCurrentLevel();
		for (int i = 0; i < iLevel; i++)
		{
			if (m_Levels[i].m_iUpgradedPerkPrice > 0)
			{
				iPrice = m_Levels[i].m_iUpgradedPerkPrice;
			}
		}
		return iPrice;
	}
}
