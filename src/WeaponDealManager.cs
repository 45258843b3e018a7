using UnityEngine;
using System.Collections.Generic;

// the kind of a weapon deal
public enum DealType
{
	None,
	NextTierWeapon,
}

// WeaponEntryOrder.cs names this namespace in a using directive; nothing else lives in it
namespace SBSGameModel
{
}

// Weapon deals: after a mission with a weapon class, the next tier weapon of that class the player can get but doesn't own
// is offered at a reduced gold price. An accepted or turned down deal waits some missions before the next one.
public static class WeaponDealManager
{
	const float c_fDealPriceFactor = 0.8f;
	const int c_iCoolDownRejected = 3;
	const int c_iCoolDownPurchased = 5;

	static WeaponDeal s_CurrentDeal = null;
	static GameDataStoreWeaponItem s_DealWeapon = null;
	static int s_iCoolDown = 0;

	public static void UpdateDeals(EWeaponClass eClass)
	{
		if (s_iCoolDown > 0)
		{
			s_iCoolDown--;
			return;
		}

		s_CurrentDeal = null;
		s_DealWeapon = null;

		GameDataStoreWeaponItem active = GameData.GetInstance().GetPlayerData().GetActiveWeapon(eClass);
		int iTier = (active != null) ? active.GetTier() : 0;

		List<WeaponEntry> entries = new List<WeaponEntry>();
		foreach (GameDataStoreWeaponItem weapon in GameData.GetInstance().GetStoreData().GetWeapons())
		{
			if (weapon.GetWeaponClass() == eClass && weapon.GetTier() > iTier && weapon.IsPurchasable() && weapon.GetStorePrice(ECurrencyType.Gold) > 0)
			{
				entries.Add(new WeaponEntry(weapon, weapon.GetTier(), weapon.GetTier()));
			}
		}
		if (entries.Count == 0)
		{
			return;
		}

		entries.Sort(new WeaponEntryOrder());
		WeaponEntry entry = entries[0];
		int iFullPrice = entry.m_storeItem.GetStorePrice(ECurrencyType.Gold);
		int iPrice = Mathf.Max(1, (int)(iFullPrice * c_fDealPriceFactor));

		s_DealWeapon = entry.m_storeItem;
		s_CurrentDeal = new WeaponDeal(DealType.NextTierWeapon, entry.m_tier, iPrice, 0, (double)(iFullPrice - iPrice) / iFullPrice, c_iCoolDownRejected, c_iCoolDownPurchased);
	}

	public static WeaponDeal GetCurrentDeal()
	{
		return s_CurrentDeal;
	}

	public static GameDataStoreWeaponItem GetDealWeapon()
	{
		return s_DealWeapon;
	}

	// buys the deal with gold; false when there is none or too little gold
	public static bool AcceptDeal()
	{
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		if (s_CurrentDeal == null || player.GetCurrentCurrency(ECurrencyType.Gold) < s_CurrentDeal.m_price)
		{
			return false;
		}

		player.DecrementCurrentCurrency(ECurrencyType.Gold, s_CurrentDeal.m_price);
		player.AddCurrency(ECurrencyType.Cash, s_CurrentDeal.m_coinAward, true);
		s_DealWeapon.Grant();
		player.SetActiveWeapon(s_DealWeapon);

		s_iCoolDown = s_CurrentDeal.m_coolDownPurchased;
		s_CurrentDeal = null;
		s_DealWeapon = null;
		GameData.GetInstance().Save();
		return true;
	}

	public static void RejectDeal()
	{
		if (s_CurrentDeal != null)
		{
			s_iCoolDown = s_CurrentDeal.m_coolDownRejected;
		}
		s_CurrentDeal = null;
		s_DealWeapon = null;
	}
}
