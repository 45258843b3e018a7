// This project's small stand-in for NGUI's UIScrollView (NGUI is outside code no registry serves): scrolling moves
// the view and shifts its panel's clip range back, as NGUI does; ResetPosition returns to where it started,
// FocusOnItemX scrolls so the content at x is at the start position.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 m_vStartPos;

	void Awake()
	{
		m_vStartPos = transform.localPosition;
	}

	public void ResetPosition()
	{
		MoveTo(m_vStartPos);
	}

	public void FocusOnItemX(float fX)
	{
		MoveTo(new Vector3(m_vStartPos.x - fX, m_vStartPos.y, m_vStartPos.z));
	}

	void MoveTo(Vector3 vPos)
	{
		Vector3 vDelta = vPos - transform.localPosition;
		transform.localPosition = vPos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 range = panel.clipRange;
			range.x -= vDelta.x;
			range.y -= vDelta.y;
			panel.clipRange = range;
		}
	}
}
