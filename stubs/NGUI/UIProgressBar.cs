// This project's small stand-in for NGUI's UIProgressBar (NGUI is outside code no registry serves): a 0..1 value.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float m_fValue = 1.0f;

	public float value
	{
		get { return m_fValue; }
		set { m_fValue = Mathf.Clamp01(value); }
	}
}
