using UnityEngine;

// What a challenge needs (or recommends): a stat value of the active weapon of a class, or a perk's store level
// (level XML: <Requirement Class="Pistol" Stat="Damage" Value="15" Required="1" />, or Perks="G2" for a perk)
public class GameDataWeaponRequirement
{
	bool m_bPerk;
	EPerk m_ePerk;
	int m_iReqdPerkLevel;
	EWeaponClass m_eClass;
	EWeaponStat m_eStat;
	float m_fValue;
	bool m_bRequired;
	bool m_bIgnored;

	public GameDataWeaponRequirement(EPerk ePerk, int iLevel)
	{
		m_bPerk = true;
		m_ePerk = ePerk;
		m_iReqdPerkLevel = iLevel;
		m_bRequired = true;
	}

	public GameDataWeaponRequirement(EWeaponClass eClass, EWeaponStat eStat, float fValue, bool bRequired)
	{
		m_eClass = eClass;
		m_eStat = eStat;
		m_fValue = fValue;
		m_bRequired = bRequired;
	}

	public bool IsPerk()
	{
		return m_bPerk;
	}

	public bool IsRequired()
	{
		return m_bRequired;
	}

	// a recommendation the player chose to ignore stops being shown
	public void SetIgnored(bool bIgnored)
	{
		m_bIgnored = bIgnored;
	}

	// met?
	public bool Check()
	{
		if (m_bPerk)
		{
			GameDataStorePerkItem perk = GetStorePerk();
			return perk == null || perk.GetCurrentLevel() >= m_iReqdPerkLevel;
		}

		if (!m_bRequired && m_bIgnored)
		{
			return true;
		}

		GameDataStoreWeaponItem weapon = GameData.GetInstance().GetPlayerData().GetActiveWeapon(m_eClass);
		return weapon != null && weapon.GetStatValue(m_eStat) >= m_fValue;
	}

	public EWeaponClass GetClass()
	{
		return m_eClass;
	}

	public GameDataStorePerkItem GetStorePerk()
	{
		return GameData.GetInstance().GetStoreData().GetPerkItem(m_ePerk);
	}

	public int GetReqdPerkLevel()
	{
		return m_iReqdPerkLevel;
	}

	public string GetStatName()
	{
		return Text.Get("STR_WEAPONSTAT_" + m_eStat.ToString().ToUpper());
	}

	public string GetStatValueString()
	{
		return GameDataStoreWeaponItem.FormatStat(m_fValue);
	}

	public string GetStatIcon()
	{
		return "StatIcon_" + m_eStat.ToString();
	}

	public string GetRecommendationText()
	{
		return string.Format(Text.Get("STR_RECOMMENDED_WEAPON"), GameDataChallenge.GetWeaponClassName(m_eClass), GetStatName(), GetStatValueString());
	}

	// shows where to meet it: the active weapon's details, or the weapon select (where the gadgets are)
	public void JumpToUpgrade(UIScreenManager screenManager)
	{
		if (!m_bPerk)
		{
			GameDataStoreWeaponItem weapon = GameData.GetInstance().GetPlayerData().GetActiveWeapon(m_eClass);
			if (weapon != null)
			{
				UIScreen_WeaponDetails.GetInstance().SetWeapon(weapon, EWeaponDetailsView.NoSelection, this);
				screenManager.ActivateScreen("WeaponDetails", EUIScreenActivate.Normal);
				return;
			}
		}

		screenManager.ActivateScreen("WeaponSelect", EUIScreenActivate.Normal);
	}
}
