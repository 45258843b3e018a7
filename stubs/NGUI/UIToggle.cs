// This project's small stand-in for NGUI's UIToggle (NGUI is outside code no registry serves): a checkbox whose
// value starts as startsActive and flips on OnClick.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool startsActive = false;
	bool m_bValue;
	bool m_bStarted;

	public bool value
	{
		get { return m_bStarted ? m_bValue : startsActive; }
		set { Set(value); }
	}

	public void Set(bool bState)
	{
		m_bStarted = true;
		m_bValue = bState;
	}

	void Start()
	{
		if (!m_bStarted)
		{
			Set(startsActive);
		}
	}

	void OnClick()
	{
		if (enabled)
		{
			value = !value;
		}
	}
}
