/*
 * Plain data holders for the weapon store. WeaponEntry pairs a store item with its tier and a sort
 * priority, and WeaponEntryOrder sorts entries by ascending priority. WeaponDeal records a deal's
 * price, coin award, saving, cooldowns and optional scene or level switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponEntryOrder: IComparer <WeaponEntry>
{
	/// <summary>
	/// Equal priorities compare as 0, and List.Sort is unstable, so their relative order is not
	/// kept.
	/// </summary>
	public int Compare(WeaponEntry x, WeaponEntry y)
	{
		return x.m_priority.CompareTo(y.m_priority);
	}
}

public class WeaponEntry  
{
	public GameDataStoreWeaponItem m_storeItem;
	public int m_tier;
	public int m_priority;
	
	public WeaponEntry(GameDataStoreWeaponItem storeItem, int tier, int priority)
	{
		m_storeItem = storeItem;
		m_tier = tier;
		m_priority = priority;
	}
}
public class WeaponDeal 
{
	public int m_tier;
	public int m_price;
	public int m_coinAward;
	public int m_coolDownRejected;
	public int m_coolDownPurchased;
	public string m_switchScene;
	public int m_switchPlayerLevel;
	public double m_saving;
	public DealType m_dealType;
	
	/// <summary>
	/// switchScene defaults to an empty string and switchPlayerLevel to -1 when not supplied.
	/// </summary>
	public WeaponDeal(DealType dealType, int tier, int price, int coinsAwarded, double saving, int coolDownRejected, int coolDownPurchased, string switchScene = "", int switchPlayerLevel = -1)
	{		
		m_dealType = dealType;
		m_tier = tier;
		m_price = price;
		m_coinAward = coinsAwarded;
		m_saving = saving;
		m_coolDownRejected = coolDownRejected;
		m_coolDownPurchased=coolDownPurchased;
		m_switchScene = switchScene;
		m_switchPlayerLevel = switchPlayerLevel;
	}
}
