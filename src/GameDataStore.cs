/*###########################################################
	Store and Delivery Classes
###########################################################*/
using UnityEngine;
using System.Collections.Generic;

// The store: weapons (with their upgrades and mods), perks and consumables from Resources/StoreXML/Store.xml
public class GameDataStore
{
	List<GameDataStoreItem> m_Items = new List<GameDataStoreItem>();
	List<GameDataStoreWeaponItem> m_Weapons = new List<GameDataStoreWeaponItem>();

	public void LoadXML(string strPath)
	{
		m_Items.Clear();
		m_Weapons.Clear();

		PTXmlNode root = XmlUtil.Load(strPath);
		if (root == null)
		{
			return;
		}

		foreach (PTXmlNode node in root.SelectNodes("Item"))
		{
			GameDataStoreItem item = null;
			switch (XmlUtil.GetString(node, "Type", string.Empty))
			{
				case "Weapon":
					GameDataStoreWeaponItem weapon = new GameDataStoreWeaponItem(node);
					m_Weapons.Add(weapon);
					item = weapon;
					break;
				case "Perk":
					item = new GameDataStorePerkItem(node);
					break;
				case "Consumable":
					item = new GameDataStoreConsumableItem(node);
					break;
				default:
					DebugUtil.Assert(false, "GameDataStore.LoadXML() : unknown item type for '" + XmlUtil.GetString(node, "ID", "") + "'");
					break;
			}

			if (item != null)
			{
				m_Items.Add(item);
			}
		}
	}

	public List<GameDataStoreWeaponItem> GetWeapons()
	{
		return m_Weapons;
	}

	public GameDataStoreItem GetItem(string strID)
	{
		foreach (GameDataStoreItem item in m_Items)
		{
			if (item.GetID() == strID)
			{
				return item;
			}
		}
		return null;
	}

	public GameDataStoreWeaponItem GetWeapon(string strID)
	{
		return GetItem(strID) as GameDataStoreWeaponItem;
	}

	public GameDataStorePerkItem GetPerkItem(EPerk ePerk)
	{
		foreach (GameDataStoreItem item in m_Items)
		{
			GameDataStorePerkItem perk = item as GameDataStorePerkItem;
			if (perk != null && perk.GetPerk() == ePerk)
			{
				return perk;
			}
		}
		return null;
	}

	public void ResetProgress()
	{
		foreach (GameDataStoreItem item in m_Items)
		{
			item.ResetProgress();
		}
	}

	public void Load()
	{
		foreach (GameDataStoreItem item in m_Items)
		{
			item.Load();
		}
	}

	public void Save()
	{
		foreach (GameDataStoreItem item in m_Items)
		{
			item.Save();
		}
	}

	// delivers everything whose delivery time has passed
	public void CheckDeliveries()
	{
		foreach (GameDataStoreItem item in m_Items)
		{
			item.CheckIfDelivered();
			GameDataStoreWeaponItem weapon = item as GameDataStoreWeaponItem;
			if (weapon != null)
			{
				foreach (GameDataStoreUpgradeItem upg in weapon.GetUpgrades())
				{
					upg.CheckIfDelivered();
				}
			}
		}
	}

	// pays the item's price and buys it (delivery starts); false when it can't be bought or paid for
	public bool PurchaseItem(GameDataStoreItem item, ECurrencyType eCurr)
	{
		if (item == null || !item.IsPurchasable())
		{
			return false;
		}

		int iPrice = item.GetStorePrice(eCurr);
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		if (iPrice < 0 || player.GetCurrentCurrency(eCurr) < iPrice)
		{
			return false;
		}

		player.DecrementCurrentCurrency(eCurr, iPrice);
		item.Buy();

		Dictionary<string, string> dictParameters = new Dictionary<string, string>();
		dictParameters.Add("ItemID", item.GetID());
		dictParameters.Add("Currency", eCurr.ToString());
		dictParameters.Add("Price", iPrice.ToString());
		PTAnalytics.LogEventWithParameters("G_StorePurchase", dictParameters);

		GameData.GetInstance().Save();
		return true;
	}

	// pays the delivery charge and delivers the item now; false when nothing is awaiting delivery or it can't be paid
	public bool DeliverItemNow(GameDataStoreItem item, ECurrencyType eCurr)
	{
		if (item == null || !item.IsAwaitingDelivery())
		{
			return false;
		}

		int iCharge = item.GetDeliveryCharge(eCurr);
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		if (iCharge < 0 || player.GetCurrentCurrency(eCurr) < iCharge)
		{
			return false;
		}

		player.DecrementCurrentCurrency(eCurr, iCharge);
		item.DeliverNow();

		GameData.GetInstance().Save();
		return true;
	}

	// the value of an upgrade (by ID) of a weapon; of the best such upgrade of all weapons when weapon is null
	public int GetUpgradeValue(string strUpgradeID, GameDataStoreWeaponItem weapon)
	{
		int iValue = 0;
		foreach (GameDataStoreWeaponItem w in m_Weapons)
		{
			if (weapon != null && w != weapon)
			{
				continue;
			}

			GameDataStoreUpgradeItem upg = w.GetUpgrade(strUpgradeID);
			if (upg != null)
			{
				iValue = Mathf.Max(iValue, upg.GetUpgradeValue());
			}
		}
		return iValue;
	}

	// the tier 1 pistol's sights upgrade stays locked until the challenge it names (ReqdChallenge) is completed; true when the upgrade may be bought
	public bool HorribleSpecialCaseCheckForT1PistolSightsUpgrade(GameDataStoreUpgradeItem upgrade)
	{
		if (upgrade == null || upgrade.GetID() != "Sights")
		{
			return true;
		}

		GameDataStoreWeaponItem weapon = upgrade.GetWeapon();
		if (weapon.GetWeaponClass() != EWeaponClass.Pistol || weapon.GetTier() != 1 || string.IsNullOrEmpty(upgrade.GetReqdChallenge()))
		{
			return true;
		}

		if (GameData.GetInstance().GetUnlockCheat())
		{
			return true;
		}

		GameDataChallenge chal = GameData.GetInstance().FindChallengeByID(upgrade.GetReqdChallenge(), false);
		return chal == null || chal.IsCompleted();
	}
}
