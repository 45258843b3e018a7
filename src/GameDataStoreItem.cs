/*###########################################################
	Store and Delivery Classes
###########################################################*/
using UnityEngine;
using System.Collections.Generic;

public enum EStoreItemType
{
	Weapon,
	Upgrade,
	Perk,
	Consumable,
}

// An item of the store XML: <Item ID="..." Type="Weapon|Perk|Consumable" Name="STR_..." Description="STR_..." Icon="..."> ... </Item>
public class GameDataStoreItem
{
	protected string m_strID;
	protected string m_strName;
	protected string m_strStoreDescription;
	protected string m_strIcon;
	protected EStoreItemType m_eItemType;
	// the deliveries of the levels of an item bought level by level (upgrades and perks)
	protected List<GameDataStoreDelivery> m_aLevelDeliveries = new List<GameDataStoreDelivery>();

	public GameDataStoreItem(PTXmlNode node)
	{
		m_strID = XmlUtil.GetString(node, "ID", string.Empty);
		m_strName = XmlUtil.GetString(node, "Name", m_strID);
		m_strStoreDescription = XmlUtil.GetString(node, "Description", string.Empty);
		m_strIcon = XmlUtil.GetString(node, "Icon", string.Empty);
	}

	public string GetID()
	{
		return m_strID;
	}

	public string GetName()
	{
		return Text.Get(m_strName);
	}

	public string GetIconName()
	{
		return m_strIcon;
	}

	public EStoreItemType GetItemType()
	{
		return m_eItemType;
	}

	public virtual void ResetProgress()
	{
		foreach (GameDataStoreDelivery delivery in m_aLevelDeliveries)
		{
			delivery.ResetProgress();
		}
	}

	public virtual void Load()
	{
		foreach (GameDataStoreDelivery delivery in m_aLevelDeliveries)
		{
			delivery.Load();
		}
	}

	public virtual void Save()
	{
		foreach (GameDataStoreDelivery delivery in m_aLevelDeliveries)
		{
			delivery.Save();
		}
	}

	public virtual string GetStoreDescription()
	{
		return Text.Get(m_strStoreDescription);
	}

	// -1 when the item can't be bought with that currency (now)
	public virtual int GetStorePrice(ECurrencyType eCurr)
	{
		return -1;
	}

	public bool CanBuyWithCurrency(ECurrencyType eCurr)
	{
		return GetStorePrice(eCurr) >= 0;
	}

	public virtual bool IsPurchasable()
	{
		return true;
	}

	public virtual string GetCurrentStateString()
	{
		return string.Empty;
	}

	public virtual void Buy()
	{
	}

	// levels (upgrades and perks): the current level is the number of levels delivered
	public int GetCurrentLevel()
	{
		int iLevel = 0;
		while (iLevel < m_aLevelDeliveries.Count && m_aLevelDeliveries[iLevel].IsDelivered())
		{
			iLevel++;
		}
		return iLevel;
	}

	public int GetNumLevels()
	{
		return m_aLevelDeliveries.Count;
	}

	// timed delivery of what was bought (for levels: the next level's)
	protected virtual GameDataStoreDelivery GetPendingDelivery()
	{
		int iLevel = GetCurrentLevel();
		return (iLevel < m_aLevelDeliveries.Count) ? m_aLevelDeliveries[iLevel] : null;
	}

	public bool IsAwaitingDelivery()
	{
		GameDataStoreDelivery delivery = GetPendingDelivery();
		return delivery != null && delivery.IsPurchased() && !delivery.IsDelivered();
	}

	public bool CheckIfDelivered()
	{
		GameDataStoreDelivery delivery = GetPendingDelivery();
		if (delivery != null && delivery.IsPurchased() && !delivery.IsDelivered())
		{
			if (delivery.CheckIfDelivered())
			{
				OnDelivered();
				return true;
			}
			return false;
		}
		return true;
	}

	public bool DeliverNow()
	{
		GameDataStoreDelivery delivery = GetPendingDelivery();
		if (delivery != null && delivery.DeliverNow())
		{
			OnDelivered();
			return true;
		}
		return false;
	}

	protected virtual void OnDelivered()
	{
	}

	public int GetDeliveryCharge(ECurrencyType eCurr)
	{
		GameDataStoreDelivery delivery = GetPendingDelivery();
		return (delivery != null) ? delivery.GetDeliveryCharge(eCurr) : -1;
	}

	public bool CanDeliverWithCurrency(ECurrencyType eCurr)
	{
		return IsAwaitingDelivery() && GetDeliveryCharge(eCurr) > 0;
	}

	public System.TimeSpan GetTimeToDelivery()
	{
		GameDataStoreDelivery delivery = GetPendingDelivery();
		return (delivery != null) ? delivery.GetTimeToDelivery() : System.TimeSpan.Zero;
	}

	public string GetDeliveryTimerText()
	{
		System.TimeSpan ts = GetTimeToDelivery();
		if (ts < System.TimeSpan.Zero)
		{
			ts = System.TimeSpan.Zero;
		}
		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
	}
}
