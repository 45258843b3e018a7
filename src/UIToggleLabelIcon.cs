using UnityEngine;

// An on/off toggle showing its state in a label and an icon. A tap (OnClick) flips it;
// a screen sets startsActive to show the current setting as it enters.
public class UIToggleLabelIcon : MonoBehaviour
{
	public UILabel	m_Label;
	public UISprite	m_Icon;
	public string	m_strOnTextID = "STR_ON";
	public string	m_strOffTextID = "STR_OFF";
	public string	m_strOnSprite = "Toggle_On";
	public string	m_strOffSprite = "Toggle_Off";

	private bool	m_bValue = true;

	public bool startsActive
	{
		get { return m_bValue; }
		set { m_bValue = value; Refresh(); }
	}

	public bool value
	{
		get { return m_bValue; }
	}

	void OnClick()
	{
		m_bValue = !m_bValue;
		Refresh();
	}

	private void Refresh()
	{
		if (m_Label != null)
		{
			m_Label.text = Text.Get(m_bValue ? m_strOnTextID : m_strOffTextID);
		}
		if (m_Icon != null)
		{
			m_Icon.spriteName = m_bValue ? m_strOnSprite : m_strOffSprite;
		}
	}
}
