/*
 * Keeps an NGUI panel's clip area matched to the screen's aspect ratio, in edit mode and in play
 * mode. Update calls Recalc whenever the screen size or parent changes, or when ForceRecalc asks
 * for it. Recalc narrows the width to the first child grid's content when that content is
 * narrower, and can also set the height. The cached size and parent are only stored when a UIRoot
 * is assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FrontEndScrollViewAnchor : MonoBehaviour
{
	public UIRoot m_UIRoot;
	public float m_Margin = 2f;
	public float m_fYMargin = 90f;

	private Transform m_parent;
	private int m_ScreenWidth;
	private int m_ScreenHeight;
	public bool m_bResizeY = false;
	protected bool m_bForceRecalc;

	protected UIGrid m_Grid;

	public void ForceRecalc()
	{
		m_bForceRecalc = true;
		Update();
	}

	void Start ()
	{
		Recalc();
	}

	void Update()
	{
		if ( ScreenResizeManager.width != m_ScreenWidth
			|| ScreenResizeManager.height != m_ScreenHeight
			|| transform.parent != m_parent
			|| m_bForceRecalc )
		{
			Recalc();
			m_bForceRecalc = false;
		}
	}

	public void Recalc()
	{
		if (m_UIRoot != null)
		{
			float activeHeight = m_UIRoot.activeHeight;
			// With an active height of 640 on a 1136x640 screen this gives 1136 units, and with
			// the default margin of 2 the clip width starts at 1132.
			float width = activeHeight * ScreenResizeManager.width / ScreenResizeManager.height;
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null)
			{
				Vector4 range = panel.clipRange;
				int requiredWidth = (int)(width - m_Margin*2);

				if( m_Grid == null )
				{
					// use the first child that has a UIGrid attached
					for( int i=0; i< transform.childCount; i++ )
					{
						if( m_Grid == null )
						{
							m_Grid = transform.GetChild(i).GetComponent<UIGrid>();
						}
					}
				}
				
				if( m_Grid != null )
				{	
					// get its child bounds
					Bounds bnds = NGUIMath.CalculateRelativeWidgetBounds(m_Grid.transform, false);
					int nGWidth = (int)(bnds.extents.x *2);
					if( nGWidth < width )
					{
						requiredWidth = nGWidth;
					}
				}

				if( m_bResizeY )
				{
					// resize vertically
					range.w = m_UIRoot.manualHeight - m_fYMargin*2;
				}

				range.z = requiredWidth;
				panel.clipRange = range;
			}

			m_ScreenWidth = ScreenResizeManager.width;
			m_ScreenHeight = ScreenResizeManager.height;
			m_parent = transform.parent;
		}
	}
}
