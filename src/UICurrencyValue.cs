using UnityEngine;

// Shows an amount of one currency: the amount in its label, the currency's icon in its sprite.
public class UICurrencyValue : MonoBehaviour
{
	private const string c_strIconPrefix = "Currency_";

	public UILabel	m_Label;
	public UISprite	m_Icon;

	private ECurrencyType	m_eCurrency;
	private int				m_iValue;

	public void SetValue(ECurrencyType eCurrency, int iValue)
	{
		m_eCurrency = eCurrency;
		m_iValue = iValue;

		if (m_Label != null)
		{
			m_Label.text = Text.Currency(iValue, eCurrency, false);
		}
		if (m_Icon != null)
		{
			m_Icon.spriteName = c_strIconPrefix + eCurrency.ToString();
		}
	}

	public ECurrencyType GetCurrency()
	{
		return m_eCurrency;
	}

	public int GetValue()
	{
		return m_iValue;
	}
}
