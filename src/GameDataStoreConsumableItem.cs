/*###########################################################
    Store and Delivery Classes
###########################################################*/
using UnityEngine;

public class GameDataStoreConsumableItem : GameDataStoreItem
{
	int[] m_aPrices = new int[(int)ECurrencyType.eCurrencyType_Count];
	int m_iCurrentQuantity = 0;
	string m_strDescription;
	string m_strCapacityFromUpgrade;
	int m_iQuantityPerPurchase = 1;

	public GameDataStoreConsumableItem(PTXmlNode node)
		: base(node)
	{
		m_eItemType = EStoreItemType.Consumable;

		PTXmlNode nodeConsumable = node.SelectSingleNode("Consumable");
		
		m_aPrices[(int)ECurrencyType.eCurrencyType_Coins] = XmlUtil.GetInt(nodeConsumable, "CashPrice", -1);
		m_aPrices[(int)ECurrencyType.eCurrencyType_Gold] = XmlUtil.GetInt(nodeConsumable, "GoldPrice", -1);
		m_aPrices[(int)ECurrencyType.eCurrencyType_Mods] = -1;

		m_iQuantityPerPurchase = XmlUtil.GetInt(nodeConsumable, "Quantity", 1);

		m_strDescription = XmlUtil.GetString(nodeConsumable, "Description", "-");
		m_strCapacityFromUpgrade = XmlUtil.GetString(nodeConsumable, "CapacityFromUpgrade", null);
	}

	public override void ResetProgress()
	{
		m_iCurrentQuantity = 0;
	}

	public override void Load()
	{
		string strStatePrefix = "StoreData." + GetID();
		m_iCurrentQuantity = GameData.LoadInt(strStatePrefix + ".m_iCurrentQuantity", 0);
	}

	public override void Save()
	{
		string strStatePrefix = "StoreData." + GetID();
		GameData.SaveInt(strStatePrefix + ".m_iCurrentQuantity", m_iCurrentQuantity);
	}

	public override string GetStoreDescription()
	{
		return m_strDescription;
	}

	public override int GetStorePrice(ECurrencyType eCurr)
	{
		return m_aPrices[(int)eCurr];
	}

	public override bool IsPurchasable()
	{
		if (m_strCapacityFromUpgrade != null)
		{
			int iCap = GameData.GetInstance().GetStoreData().GetUpgradeValue(m_strCapacityFromUpgrade, null);
			return m_iCurrentQuantity < iCap;
		}

		return true;
	}

	public override string GetCurrentStateString()
	{
		if (m_strCapacityFromUpgrade != null)
		{
			int iCap = GameData.GetInstance().GetStoreData().GetUpgradeValue(m_strCapacityFromUpgrade, null);
			return string.Format("{0}/{1}", m_iCurrentQuantity, iCap);
		}

		if (m_iCurrentQuantity <= 0)
			return "(You Have None)";

		return "You Have " + m_iCurrentQuantity.ToString();
	}

	public int GetCurrentQuantity()
	{
		return m_iCurrentQuantity;
	}

	public void SetCurrentQuantity(int iQty)
	{
		m_iCurrentQuantity = iQty;
	}
	
	public override void Buy()
	{
		m_iCurrentQuantity += m_iQuantityPerPurchase;
	}

	public void IncrementQuantity(int iAmount)
	{
		m_iCurrentQuantity += iAmount;
	}

	public int GetQuantityPerPurchase()
	{
		return m_iQuantityPerPurchase;
	}
}
