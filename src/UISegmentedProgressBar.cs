/*
 * Every property setter repaints the segments at once; Update repaints each frame only while
 * focusLastLitSegment is on, which is what animates the pulse.
 */
using UnityEngine;

// A bar of segments (one sprite each): numSegments are shown, the first fillAmount are lit,
// and with focusLastLitSegment the last lit one pulses in focusTint.
public class UISegmentedProgressBar : MonoBehaviour
{
	private const float c_fPulseSpeed = 4.0f;

	public UISprite[]	m_aSegments;
	public Color		m_LitColor = Color.white;
	public Color		m_UnlitColor = new Color(1.0f, 1.0f, 1.0f, 0.25f);

	private int			m_iNumSegments = 1;
	private float		m_fFillAmount = 0.0f;
	private bool		m_bFocusLastLitSegment = false;
	private Color		m_FocusTint = Color.white;

	public int numSegments
	{
		get { return m_iNumSegments; }
		set { m_iNumSegments = value; Refresh(); }
	}

	public float fillAmount
	{
		get { return m_fFillAmount; }
		set { m_fFillAmount = value; Refresh(); }
	}

	public bool focusLastLitSegment
	{
		get { return m_bFocusLastLitSegment; }
		set { m_bFocusLastLitSegment = value; Refresh(); }
	}

	public Color focusTint
	{
		get { return m_FocusTint; }
		set { m_FocusTint = value; Refresh(); }
	}

	public int GetNumLitSegments()
	{
		// The fill is floored and clamped: 2.7 of 5 lights 2, -1 lights 0, 9 lights 5.
		return Mathf.Clamp(Mathf.FloorToInt(m_fFillAmount), 0, m_iNumSegments);
	}

	void Update()
	{
		if (m_bFocusLastLitSegment)
		{
			Refresh();
		}
	}

	private void Refresh()
	{
		if (m_aSegments == null)
		{
			return;
		}

		int iLit = GetNumLitSegments();
		// Goes between 0 and 1 with a period of 2π/4, about 1.57 seconds.
		float fPulse = 0.5f + 0.5f * Mathf.Sin(Time.time * c_fPulseSpeed);
		for (int i = 0; i < m_aSegments.Length; i++)
		{
			UISprite seg = m_aSegments[i];
			if (seg == null)
			{
				continue;
			}
			// Segments past numSegments are hidden but still get a colour.
			NGUITools.SetActive(seg.gameObject, i < m_iNumSegments);
			// With no segment lit, iLit - 1 is -1, so nothing pulses.
			if (m_bFocusLastLitSegment && i == iLit - 1)
			{
				seg.color = Color.Lerp(m_LitColor, m_FocusTint, fPulse);
			}
			else
			{
				seg.color = i < iLit ? m_LitColor : m_UnlitColor;
			}
		}
	}
}
