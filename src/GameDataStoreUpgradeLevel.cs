/*
 * Builds the store data for one weapon upgrade level from an XML node: a description, coin and
 * gold prices, one upgrade value per weapon stat and an upgrade value. Mods is set to -1 as its
 * price. A delivery object is set up from the same node under a per-level save key, and Load/Save
 * only forward to it.
 */
using UnityEngine;

// Individual store-instance details per level of each upgrade
public class GameDataStoreUpgradeLevel
{
	public string m_strDescription;

	public int m_iUpgradeValue;

	public GameDataStoreUpgradeItem m_Item;

	public int[] m_aPrices = new int[(int)ECurrencyType.eCurrencyType_Count];
	public float[] m_aWeaponStatUpgrades = new float[(int)EWeaponStat.eWeaponStat_Count];
	public GameDataStoreDelivery m_Delivery = new GameDataStoreDelivery();

	public GameDataStoreUpgradeLevel( GameDataStoreUpgradeItem item, int iLevel, PTXmlNode node)
	{
		m_Item = item;

		m_strDescription = XmlUtil.GetString(node, "Description", "[No Description]");

		m_aPrices[(int)ECurrencyType.eCurrencyType_Coins] = XmlUtil.GetInt(node, "CashPrice", -1);
		m_aPrices[(int)ECurrencyType.eCurrencyType_Gold] = XmlUtil.GetInt(node, "GoldPrice", -1);
		
		m_aPrices[(int)ECurrencyType.eCurrencyType_Mods] = -1;

		for( int i = 0; i < (int)EWeaponStat.eWeaponStat_Count; i++ )
		{
			EWeaponStat eStat = (EWeaponStat)i;
			string strStatName = eStat.ToString();
			// Stats are matched by enum name and default to 0; unlike perk levels, no stat here is
			// raised to a 1x floor.
			m_aWeaponStatUpgrades[ i ] = XmlUtil.GetFloat(node, strStatName, 0);
		}

		m_iUpgradeValue = XmlUtil.GetInt(node, "UpgradeValue", 0);


		// For level 3 the delivery key is the item's save prefix followed by ".LV3".
		m_Delivery.Init(m_Item, node, item.GetSavePrefix() + ".LV" + iLevel.ToString());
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
