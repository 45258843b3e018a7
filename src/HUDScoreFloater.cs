/*
 * Floats a pooled text label up from a world point on the HUD. Init sets the text and a full life.
 * Each Update lowers life at the fade rate, fades the label and background, and projects the world
 * point to screen and then NGUI coordinates. At zero life the object goes back to the pool.
 */
using UnityEngine;

public class HUDScoreFloater : PTPoolable
{
	public GameObject m_LabelObj;
	public GameObject m_BGObj;

	private float m_fLife;
	private float m_fFadeRate;
	private float m_fYOfs;	// relative to pixel y, 0 is center

	private UILabel m_Label;
	private UIWidget m_BG;
	private Vector3 m_vWorldPos = new Vector3();

	//----------------------------------------------------------------------------------
	void Update () 
	{
		float fDt = Time.deltaTime;

		// With the fade rate of 1 set in Init, a floater lasts one second.
		m_fLife -= fDt * m_fFadeRate;
		if (m_fLife <= 0.0f)
		{
			PTPoolManager.ReturnToPool(this.gameObject);
			return;
		}

		if (m_Label != null)
		{
			// Alpha is twice life, clamped to 1, so the label stays opaque for the first half of
			// its life and fades over the second half.
			m_Label.alpha = MathUtil.Clamp(m_fLife * 2.0f, 0.0f, 1.0f);
		}
		if (m_BG != null)
		{
			m_BG.alpha = MathUtil.Clamp(m_fLife * 2.0f, 0.0f, 1.0f);
		}

		UpdatePosition();
	}

	//----------------------------------------------------------------------------------
	public void Init(Vector3 vWorldPos, string strText)
	{
		m_fLife = 1.0f;
		m_fYOfs = 100.0f;
		m_fFadeRate = 1.0f;

		if (m_LabelObj != null)
		{
			// Components are looked up on every Init, not cached once.
			m_Label = m_LabelObj.GetComponent<UILabel>();
		}
		if (m_BGObj != null)
		{
			m_BG = m_BGObj.GetComponent<UIWidget>();
		}

		if (strText != null)
		{
			m_Label.text = strText;
		}

		m_vWorldPos = vWorldPos;
		UpdatePosition();
	}

	//----------------------------------------------------------------------------------
	protected void UpdatePosition()
	{
		Gameplay gp = Gameplay.GetInstance();
		if (gp != null)
		{
			// If Gameplay or the HUD is missing, the floater keeps its previous position.
			HUD hud = Gameplay.GetInstance().GetHUD();
			if (hud != null)
			{
				Camera cam = Gameplay.GetInstance().GetCamera();

				Vector3 vScreenPos = cam.WorldToScreenPoint( m_vWorldPos );
				Vector2 vNGUIPos = hud.GetNGUICoords(vScreenPos);

				// The rise is m_fYOfs*(1-life): 0 px at the start, 50 px at life 0.5, and almost
				// 100 px at the end.
				this.transform.localPosition = new Vector3(vNGUIPos.x, vNGUIPos.y + m_fYOfs * (1.0f - m_fLife), 0.0f);
			}
		}
	}

}
