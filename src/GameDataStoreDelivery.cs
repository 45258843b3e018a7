/*###########################################################
	Store and Delivery Classes
###########################################################*/
using UnityEngine;
using System.Collections.Generic;

public class GameDataStoreDelivery
{
	public GameDataStoreDelivery()
	{
	}

	public void Init(GameDataStoreItem item, PTXmlNode node, string strDeliveryID = null)
	{
		m_Item = item;

        m_strDeliveryID = (strDeliveryID == null) ? item.GetID() : strDeliveryID;

		m_aDeliveryCharges[(int)ECurrencyType.eCurrencyType_Coins] = XmlUtil.GetInt(node, "CashDeliveryCharge", -1);

		m_aDeliveryCharges[(int)ECurrencyType.eCurrencyType_Gold] = XmlUtil.GetInt(node, "GoldDeliveryCharge", -1);

		m_aDeliveryCharges[(int)ECurrencyType.eCurrencyType_Mods] = -1;

		m_iDeliveryTimeMins = XmlUtil.GetInt(node, "DeliveryTimeMins", 0);

		m_iSingleGoldUnitTimeValue = XmlUtil.GetInt(node, "SingleGoldUnitTimeValue", -1);
		
		m_iFullGoldDeliveryCharge = m_aDeliveryCharges[(int)ECurrencyType.eCurrencyType_Gold];
	}

	public void ResetProgress()
	{
		m_bPurchased = false;
		m_bDelivered = false;
	}

	public void Load()
	{
		string strStatePrefix = "StoreData." + m_strDeliveryID;
		
		m_bPurchased = GameData.LoadBool(strStatePrefix + ".purchased", false);
		m_bDelivered = GameData.LoadBool(strStatePrefix + ".delivered", false);
		
		string strDeliveryTime = GameData.LoadString(strStatePrefix + ".deliveryTime", null);
		if (strDeliveryTime != null && strDeliveryTime != string.Empty)
		{
			long lBin = System.Convert.ToInt64(strDeliveryTime);
			m_DeliveryTime = System.DateTime.FromBinary(lBin);
			SanityCheckDeliveryTime();
		}
	}

	// caps the delivery time so that it is never further away than the full delivery duration
	void SanityCheckDeliveryTime()
	{
		System.DateTime dtNow = PTServerTime.GetDeviceDateTime();
		if (dtNow.AddMinutes(m_iDeliveryTimeMins) < m_DeliveryTime)
		{
			m_DeliveryTime = dtNow.AddMinutes(m_iDeliveryTimeMins);
		}
	}

	public void Save()
	{
		string strStatePrefix = "StoreData." + m_strDeliveryID;
		
		GameData.SaveBool(strStatePrefix + ".purchased", m_bPurchased);
		GameData.SaveBool(strStatePrefix + ".delivered", m_bDelivered);
		
		GameData.SaveString(strStatePrefix + ".deliveryTime", m_DeliveryTime.ToBinary().ToString());
	}

	public void Buy()
	{
		if (!m_bPurchased)
		{
			m_bPurchased = true;

			if (m_iDeliveryTimeMins > 0)
			{
				System.TimeSpan timeToAdd = new System.TimeSpan(0, m_iDeliveryTimeMins, 0);
				m_DeliveryTime = PTServerTime.GetDeviceDateTime() + timeToAdd;

				Dictionary<string, string> localNotificationData = new Dictionary<string, string>();
				localNotificationData["DeliveryID"] = m_strDeliveryID;

				//only notify if delivery is longer than 5 mins
				if (m_iDeliveryTimeMins > 5)
				{
					int iRandomWeaponMsg = UnityEngine.Random.Range(1, 4); // 1-3
					int iRandomUpgradeMsg = UnityEngine.Random.Range(1, 7); // 1-6

					string strMessageID = null;
					string strMessageTitle = null;
					string strMessageBody = null;
					string strMessage = null;

					if (m_Item.GetItemType() == EStoreItemType.Weapon)
					{
						strMessageID = string.Format("STR_NOTIFICATION_WEAPONDELIVERED{0}", iRandomWeaponMsg);
						strMessageTitle = Text.Get("STR_NOTIFICATION_AN_WEAPONDELIVERED_T");
						strMessage = string.Format(Text.Get(strMessageID), m_Item.GetName());
						strMessageBody = string.Format(Text.Get("STR_NOTIFICATION_AN_WEAPONDELIVERED_B"), m_Item.GetName());
					}
					else
					{
						GameDataStoreUpgradeItem upgradeItem = m_Item as GameDataStoreUpgradeItem;
						
						if (upgradeItem != null)
						{
							strMessageID = string.Format("STR_NOTIFICATION_UPGRADEDELIVERED{0}", iRandomUpgradeMsg);
							strMessageTitle = Text.Get("STR_NOTIFICATION_AN_UPGRADEDELIVERED_T");
							strMessage = string.Format(Text.Get(strMessageID), upgradeItem.GetName());
							strMessageBody = string.Format(Text.Get("STR_NOTIFICATION_AN_UPGRADEDELIVERED_B"), upgradeItem.GetName());
						}
					}

					PTNotifications.CreateNotification(strMessageTitle, strMessageBody, m_DeliveryTime, localNotificationData, strMessage);
				}
			}
			else
			{
				// no delivery time, instant delivery
				m_bDelivered = true;
			}
		}
	}

	public bool DeliverNow()
	{
		if (m_bPurchased && !m_bDelivered)
		{
			PTNotifications.CancelLocalNotification("DeliveryID", m_strDeliveryID);
			m_bDelivered = true;
			
			return true;
		}
		
		return false;
	}

	public bool CheckIfDelivered()
	{
		if (m_bPurchased && !m_bDelivered)
		{
			System.TimeSpan ts = GetTimeToDelivery();
			if (ts <= System.TimeSpan.Zero)
			{
				m_bDelivered = true;
			}
		}
		
		return m_bDelivered;
	}

	public System.TimeSpan GetTimeToDelivery()
	{
		if (m_bDelivered)
			return System.TimeSpan.Zero;

		SanityCheckDeliveryTime();
		return m_DeliveryTime - PTServerTime.GetDeviceDateTime();
	}

	public System.TimeSpan GetTotalDeliveryTime()
	{
		return new System.TimeSpan(0, m_iDeliveryTimeMins, 0);
	}

	public int GetDeliveryCharge(ECurrencyType eCurr)
	{
		CalculateGoldDeliveryCost();
		return m_aDeliveryCharges[(int)eCurr];
	}

	public int CalculateGoldDeliveryCost()
	{
		int iCost = 0;

		if (m_aDeliveryCharges[(int)ECurrencyType.eCurrencyType_Gold] != -1 
			&& m_iSingleGoldUnitTimeValue != -1)
		{
			int iElapsedTime = (int)(GetTotalDeliveryTime().TotalSeconds - GetTimeToDelivery().TotalSeconds);

			iCost = System.Math.Max(1, m_iFullGoldDeliveryCharge - ((int)(iElapsedTime / (float)m_iSingleGoldUnitTimeValue)));

			m_aDeliveryCharges[(int)ECurrencyType.eCurrencyType_Gold] = iCost;
		}

		return iCost;
	}

	public bool IsPurchased()
	{ 
		return m_bPurchased;
	}

	public bool IsDelivered()
	{
		return m_bDelivered;
	}

	GameDataStoreItem m_Item;

	int m_iDeliveryTimeMins = 0;
	int m_iSingleGoldUnitTimeValue = 0;
	int m_iFullGoldDeliveryCharge = 0;
	
	bool m_bPurchased = false;
	bool m_bDelivered = false;

	System.DateTime m_DeliveryTime;

	string m_strDeliveryID = null;

	int[] m_aDeliveryCharges = new int[(int)ECurrencyType.eCurrencyType_Count];
}
