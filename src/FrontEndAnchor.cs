using UnityEngine;

// Keeps its object at a fraction of the screen height: m_YAnchor 0 is the bottom edge, 1 the top.
public class FrontEndAnchor : MonoBehaviour
{
	public UIRoot	m_UIRoot;
	public float	m_YAnchor = 0.5f;

	private int		m_ScreenWidth;
	private int		m_ScreenHeight;

	void Start()
	{
		Recalc();
	}

	void Update()
	{
		if (ScreenResizeManager.width != m_ScreenWidth || ScreenResizeManager.height != m_ScreenHeight)
		{
			Recalc();
		}
	}

	public void Recalc()
	{
		if (m_UIRoot != null)
		{
			float fHeight = m_UIRoot.activeHeight;
			Vector3 vPos = transform.localPosition;
			vPos.y = (m_YAnchor - 0.5f) * fHeight;
			transform.localPosition = vPos;
		}

		m_ScreenWidth = ScreenResizeManager.width;
		m_ScreenHeight = ScreenResizeManager.height;
	}
}
