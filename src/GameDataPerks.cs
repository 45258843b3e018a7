using UnityEngine;

// The perks the player picks before a mission (perk select) and takes into it
public class GameDataPerks
{
	const int c_iBaseSelectable = 2;

	GameDataPerk[] m_aPerks = new GameDataPerk[(int)EPerk.Count];
	GameDataPerk m_NoPerk = new GameDataPerk(EPerk.Count, null);	// what GetPerk gives for EPerk.Count (never unlocked)

	public GameDataPerks(GameDataStore store)
	{
		for (int i = 0; i < (int)EPerk.Count; i++)
		{
			m_aPerks[i] = new GameDataPerk((EPerk)i, store.GetPerkItem((EPerk)i));
		}
	}

	public GameDataPerk GetPerk(EPerk ePerk)
	{
		if (ePerk < 0 || ePerk >= EPerk.Count)
		{
			return m_NoPerk;
		}
		return m_aPerks[(int)ePerk];
	}

	public int GetNumSelected()
	{
		int iCount = 0;
		foreach (GameDataPerk perk in m_aPerks)
		{
			if (perk.IsSelected())
			{
				iCount++;
			}
		}
		return iCount;
	}

	// two, plus a slot when a weapon of the current challenge unlocks one
	public int GetNumSelectable()
	{
		GameDataChallenge chal = GameData.GetInstance().GetCurrentChallenge();
		return c_iBaseSelectable + ((chal != null) ? chal.GetNumExtraPerkSlots() : 0);
	}

	// pays for the selected perks with coins and equips them for the mission (as many as the coins pay for)
	public void EquipSelected()
	{
		GameDataPlayer player = GameData.GetInstance().GetPlayerData();
		foreach (GameDataPerk perk in m_aPerks)
		{
			perk.SetEquipped(false);
			if (perk.IsSelected() && perk.IsUnlocked() && perk.IsAllowed())
			{
				if (player.GetCurrentCurrency(ECurrencyType.Cash) >= perk.GetPrice())
				{
					player.DecrementCurrentCurrency(ECurrencyType.Cash, perk.GetPrice());
					perk.SetEquipped(true);
				}
			}
			perk.SetSelected(false);
		}
	}

	public bool IsEquipped(EPerk ePerk)
	{
		return GetPerk(ePerk).IsEquipped();
	}

	public void UnequipAll()
	{
		foreach (GameDataPerk perk in m_aPerks)
		{
			perk.SetEquipped(false);
			perk.SetSelected(false);
		}
	}
}
