/*
 * Tints this widget by a parent widget's color, blended with its own base color.
 */
using UnityEngine;

public class UIInheritColor : MonoBehaviour
{
	public UIWidget		ParentWidget = null;
	public Color		BaseColor = Color.white;
	public float		m_fInheritPercent = 1.0f;
	
	UIWidget	m_Widget;
	Color		m_ParentCol = Color.black;


	// Use this for initialization
	void Start()
	{
		m_Widget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (ParentWidget && m_ParentCol != ParentWidget.color)
		{
			m_ParentCol = ParentWidget.color;
			// The color is recomputed only when the parent color changes; a white base, a red
			// parent and 0.5 give (1, 0.5, 0.5).
			m_Widget.color = Color.Lerp(BaseColor, BaseColor * m_ParentCol, m_fInheritPercent);
		}
	}
}
