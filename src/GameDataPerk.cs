using UnityEngine;

// the six perks, in the order of the perk select grid
public enum EPerk
{
	EnergyDrinks,
	Grenades,
	HeadPop,
	DoubleDamage,
	CoinMagnet,
	Shield,
	Count,
}

// names are the perk stat attributes of the store XML
public enum EPerkStat
{
	Damage,
	Quantity,
	Duration,
	eWeaponStat_MPSMultiplier,
	eWeaponStat_Count,
}

// A perk as the player takes it into a mission: selection and equipping, over its store item
public class GameDataPerk
{
	EPerk m_ePerk;
	GameDataStorePerkItem m_StoreItem;
	bool m_bSelected;
	bool m_bEquipped;

	public GameDataPerk(EPerk ePerk, GameDataStorePerkItem storeItem)
	{
		m_ePerk = ePerk;
		m_StoreItem = storeItem;
	}

	public GameDataStorePerkItem GetStoreItem()
	{
		return m_StoreItem;
	}

	public string GetName()
	{
		return m_StoreItem.GetName();
	}

	public string GetIconName()
	{
		return m_StoreItem.GetIconName();
	}

	public int GetPrice()
	{
		return m_StoreItem.GetPerkPrice();
	}

	public int GetInitialQuantity()
	{
		return Mathf.Max(1, (int)m_StoreItem.GetStatValue(EPerkStat.Quantity));
	}

	public float GetStatValue(EPerkStat eStat)
	{
		return m_StoreItem.GetStatValue(eStat);
	}

	// reached the player level the perk needs
	public bool IsUnlocked()
	{
		if (m_StoreItem == null)
		{
			return false;
		}
		if (GameData.GetInstance().GetUnlockCheat())
		{
			return true;
		}
		return GameData.GetInstance().GetPlayerData().GetCurrentLevel() + 1 >= m_StoreItem.GetReqdLevel();
	}

	// the current challenge allows it
	public bool IsAllowed()
	{
		GameDataChallenge chal = GameData.GetInstance().GetCurrentChallenge();
		return chal == null || chal.IsPerkAllowed(m_ePerk);
	}

	public bool IsSelected()
	{
		return m_bSelected;
	}

	public void SetSelected(bool bSelected)
	{
		m_bSelected = bSelected;
	}

	public bool IsEquipped()
	{
		return m_bEquipped;
	}

	public void SetEquipped(bool bEquipped)
	{
		m_bEquipped = bEquipped;
	}
}
