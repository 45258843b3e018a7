// This project's small stand-in for NGUI's UIButton (NGUI is outside code no registry serves): isEnabled, which
// also switches the button's collider as NGUI does (clicks reach code through SendMessage("OnClick")).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	bool m_bIsEnabled = true;

	public bool isEnabled
	{
		get { return m_bIsEnabled; }
		set
		{
			m_bIsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
			}
		}
	}
}
