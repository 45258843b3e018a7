/*
 * Builds the store data for one perk level from an XML node: coin and gold prices, the required
 * level, one upgrade value per perk stat and an upgraded perk price. Coin and gold prices are read
 * with -1 as the default, and the Mods price is set to -1 outright. A delivery object is set up
 * from the same node under a key made from the item ID and level, and Load/Save only forward to
 * it.
 */
using UnityEngine;

// Individual store-instance details per level of each perk
public class GameDataStorePerkUpgradeLevel
{
	public int m_iUpgradedPerkPrice;

	public int m_iReqdLevel;

	public GameDataStorePerkItem m_Item;

	public int[] m_aPrices = new int[(int)ECurrencyType.eCurrencyType_Count];
	public float[] m_aPerkStatUpgrades = new float[(int)EPerkStat.eWeaponStat_Count];
	public GameDataStoreDelivery m_Delivery = new GameDataStoreDelivery();

	public GameDataStorePerkUpgradeLevel( GameDataStorePerkItem item, int iLevel, PTXmlNode node)
	{
		m_Item = item;

		m_aPrices[(int)ECurrencyType.eCurrencyType_Coins] = XmlUtil.GetInt(node, "CashPrice", -1);
		m_aPrices[(int)ECurrencyType.eCurrencyType_Gold] = XmlUtil.GetInt(node, "GoldPrice", -1);
		
		m_aPrices[(int)ECurrencyType.eCurrencyType_Mods] = -1;


		m_iReqdLevel = XmlUtil.GetInt(node, "ReqdLevel", 0);

		for( int i = 0; i < (int)EPerkStat.eWeaponStat_Count; i++ )
		{
			EPerkStat eStat = (EPerkStat)i;
			string strStatName = eStat.ToString();
			// Each stat is read from the node under its enum name, with 0 as the default.
			m_aPerkStatUpgrades[ i ] = XmlUtil.GetFloat(node, strStatName, 0);
		}
		
		// catch zero values and default them to a 1x multiplier
		if( m_aPerkStatUpgrades[ (int)EPerkStat.eWeaponStat_MPSMultiplier] <= 0)
		{
			m_aPerkStatUpgrades[ (int)EPerkStat.eWeaponStat_MPSMultiplier] = 1.0f;
		}

		m_iUpgradedPerkPrice = XmlUtil.GetInt(node, "PerkPrice", 0);

		// The level is appended with no separator, so level 2 adds "2" straight after the item ID.
		m_Delivery.Init(m_Item, node, item.GetID()+iLevel.ToString());
	}

	public void Load()
	{
		m_Delivery.Load();
	}

	public void Save()
	{
		m_Delivery.Save();
	}
}
