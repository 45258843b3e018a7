using UnityEngine;

// One weapon stat row on the weapon details screen: its value and, when there is one, the bonus an upgrade gives.
public class FrontEndWeaponStat : MonoBehaviour
{
	public UILabel	m_ValueLabel;
	public UILabel	m_BonusLabel;

	public void Set(string strValue, string strBonus = null)
	{
		m_ValueLabel.text = strValue;

		bool bBonus = !string.IsNullOrEmpty(strBonus);
		if (m_BonusLabel != null)
		{
			m_BonusLabel.text = bBonus ? strBonus : string.Empty;
			NGUITools.SetActive(m_BonusLabel.gameObject, bBonus);
		}
	}
}
