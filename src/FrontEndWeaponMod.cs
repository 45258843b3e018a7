using UnityEngine;

// One weapon mod button on the weapon details screen: the mod's name, its points out of the maximum, highlighted when selected.
// A tap tells the weapon details screen.
public class FrontEndWeaponMod : MonoBehaviour
{
	private const string c_DefaultButtonBoxSprite = "PurpleButtonBox";
	private const string c_SelectedButtonBoxSprite = "PurpleSelectedButton";

	public UILabel					m_NameLabel;
	public UILabel					m_LevelLabel;
	public UISprite					m_ButtonBox;
	public UISegmentedProgressBar	m_PointsBar;

	private WeaponModStat			m_Stat;

	public void Init(WeaponModStat stat)
	{
		m_Stat = stat;
		NGUITools.SetActive(gameObject, stat != null);
		Refresh(false);
	}

	public void Refresh(bool bSelected)
	{
		if (m_Stat == null)
		{
			return;
		}

		m_NameLabel.text = Text.Get(GetTextID("NAME"));
		m_LevelLabel.text = m_Stat.iPoints + "/" + m_Stat.iMaxPoints;
		m_ButtonBox.spriteName = bSelected ? c_SelectedButtonBoxSprite : c_DefaultButtonBoxSprite;
		if (m_PointsBar != null)
		{
			m_PointsBar.numSegments = m_Stat.iMaxPoints;
			m_PointsBar.fillAmount = m_Stat.iPoints;
		}
	}

	void OnClick()
	{
		UIScreen_WeaponDetails.GetInstance().OnWeaponModButtonPressed(this);
	}

	// what the mod does, and how far it has gone
	public string GetInfoString()
	{
		return string.Format(Text.Get(GetTextID("DESC")), GetPercent(m_Stat.iPoints));
	}

	// what the next point gives
	public string GetUpgradeDescString()
	{
		return string.Format(Text.Get(GetTextID("UPGRADE")), GetPercent(m_Stat.iPoints + 1));
	}

	public EWeaponModStatType GetModType()
	{
		return m_Stat.eType;
	}

	public void AddPoint()
	{
		if (m_Stat.iPoints < m_Stat.iMaxPoints)
		{
			m_Stat.iPoints++;
		}
		Refresh(false);
	}

	public int GetModLevel()
	{
		return m_Stat.iPoints;
	}

	private string GetPercent(int iPoints)
	{
		return Mathf.RoundToInt(iPoints * m_Stat.fPercentPerPoint) + "%";
	}

	private string GetTextID(string strSuffix)
	{
		return "STR_WEAPONMOD_" + m_Stat.eType.ToString().ToUpper() + "_" + strSuffix;
	}
}
