using UnityEngine;

// The bar across the top of the front end: the player's energy, cash and gold.
// A screen highlights the energy a mission will cost (SetHighlightedEnergy), and spending it counts the shown energy
// down (AnimateEnergyUse); UIScreenManager waits for that before it leaves a screen.
public class PTGlobalInfoBar : MonoBehaviour
{
	private const float		c_fEnergyUseTimePerPoint = 0.25f;
	private const string	c_strHighlightColour = "[FAA314]";

	public UILabel		m_EnergyLabel;
	public UILabel		m_CashLabel;
	public UILabel		m_GoldLabel;
	public UISprite[]	m_aEnergyIcons;		// one per energy point
	public Color		m_EnergyFullColor = Color.white;
	public Color		m_EnergyEmptyColor = new Color(1.0f, 1.0f, 1.0f, 0.25f);
	public Color		m_EnergyHighlightColor = new Color(0.98f, 0.64f, 0.08f, 1.0f);

	private int			m_iHighlightedEnergy = 0;
	private int			m_iAnimEnergyFrom = 0;
	private int			m_iAnimEnergyUse = 0;
	private float		m_fAnimTime = 0.0f;

	private static PTGlobalInfoBar s_Instance = null;

	public static PTGlobalInfoBar GetInstance()
	{
		if (!s_Instance)
		{
			s_Instance = new GameObject("PTGlobalInfoBar").AddComponent<PTGlobalInfoBar>();
		}
		return s_Instance;
	}

	void Awake()
	{
		s_Instance = this;
	}

	void Update()
	{
		if (m_iAnimEnergyUse > 0)
		{
			m_fAnimTime += Time.deltaTime;
			if (m_fAnimTime >= m_iAnimEnergyUse * c_fEnergyUseTimePerPoint)
			{
				m_iAnimEnergyUse = 0;
			}
		}
		Refresh();
	}

	// energy the next mission costs, shown highlighted; 0 turns it off
	public void SetHighlightedEnergy(int iEnergy)
	{
		m_iHighlightedEnergy = iEnergy;
		Refresh();
	}

	// called just before the energy is used: the shown energy counts down from its current value
	public void AnimateEnergyUse(int iEnergy)
	{
		m_iAnimEnergyFrom = GameData.GetInstance().GetEnergy().GetCurrentEnergy();
		m_iAnimEnergyUse = iEnergy;
		m_fAnimTime = 0.0f;
		m_iHighlightedEnergy = 0;
		Refresh();
	}

	public bool IsAnimating()
	{
		return m_iAnimEnergyUse > 0;
	}

	// the energy the bar shows now
	private int GetDisplayedEnergy()
	{
		Energy energy = GameData.GetInstance().GetEnergy();
		if (IsAnimating())
		{
			int iUsed = Mathf.Min(Mathf.FloorToInt(m_fAnimTime / c_fEnergyUseTimePerPoint), m_iAnimEnergyUse);
			return Mathf.Max(m_iAnimEnergyFrom - iUsed, energy.GetCurrentEnergy());
		}
		return energy.GetCurrentEnergy();
	}

	private void Refresh()
	{
		GameData gameData = GameData.GetInstance();
		Energy energy = gameData.GetEnergy();
		int iEnergy = GetDisplayedEnergy();
		int iMax = energy.GetMaxEnergy();
		int iHighlightFrom = iEnergy - m_iHighlightedEnergy;

		if (m_EnergyLabel != null)
		{
			string strEnergy = iEnergy + "/" + iMax;
			m_EnergyLabel.text = m_iHighlightedEnergy > 0 ? c_strHighlightColour + strEnergy + "[-]" : strEnergy;
		}
		if (m_aEnergyIcons != null)
		{
			for (int i = 0; i < m_aEnergyIcons.Length; i++)
			{
				NGUITools.SetActive(m_aEnergyIcons[i].gameObject, i < iMax);
				if (i >= iEnergy)
				{
					m_aEnergyIcons[i].color = m_EnergyEmptyColor;
				}
				else
				{
					m_aEnergyIcons[i].color = i >= iHighlightFrom ? m_EnergyHighlightColor : m_EnergyFullColor;
				}
			}
		}
		if (m_CashLabel != null)
		{
			m_CashLabel.text = Text.Currency(gameData.GetPlayerData().GetCurrentCurrency(ECurrencyType.Cash), ECurrencyType.Cash, false);
		}
		if (m_GoldLabel != null)
		{
			m_GoldLabel.text = Text.Currency(gameData.GetPlayerData().GetCurrentCurrency(ECurrencyType.Gold), ECurrencyType.Gold, false);
		}
	}
}
