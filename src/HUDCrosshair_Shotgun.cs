/*
 * Drives a shotgun reticle that must be refreshed by UpdateState every frame to stay alive. Update
 * clears the active flag each frame, so without a refresh life drains and the reticle shrinks and
 * fades. Alpha follows EaseIn(1 - m_fAnim), and the corners scale and rotate with m_fAnim. When
 * life reaches zero the reticle asks the manager to remove it. Awake must run before Update,
 * because Update reads the stored corner scales.
 */
using UnityEngine;

public class HUDCrosshair_Shotgun : HUDCrosshair
{
	// the main cursor image
	public UISprite CrosshairSprite;

	public UISprite[] Corners;
	private Vector3[] m_aOriginalCornerScale;

	// state
	private bool m_bActive;
	private float m_fAnim;	

	//-------------------------------------------------------------------------------
	public override void Awake()
	{
		base.Awake();

		// Corner scales are stored once so Update always multiplies from the originals instead of
		// compounding each frame.
		m_aOriginalCornerScale = new Vector3[Corners.Length];
		for (int i = 0; i < Corners.Length; i++)
		{
			m_aOriginalCornerScale[i] = Corners[i].gameObject.transform.localScale;
		}
	}

	//-------------------------------------------------------------------------------
	public override void Init()
	{
		m_bActive = true;
		m_fAnim = 1.0f;
	}

	//-------------------------------------------------------------------------------
	public override void UpdateState(Vector3 vPos, float fAnim)
	{
		m_bActive = true;
		this.transform.localPosition = vPos;
		m_fAnim = fAnim;
	}

	//-------------------------------------------------------------------------------
	public override void Update()
	{
		float fTimeStep = Time.deltaTime;

		// update reticle life
		if (!m_bActive)
		{
			// Life drops at 4 per second, so a reticle at life 1 reaches 0 a quarter second after
			// refreshes stop.
			m_fLife -= fTimeStep * 4.0f;
		}
		else
		{
			m_bActive = false;
		}

		// update state-based animation

		float fAnimPow = MathUtil.EaseIn(1.0f - m_fAnim);
	
		// The scale runs from full at life 1 down to half at life 0.
		float fScale = 0.5f + 0.5f * m_fLife;

		m_fAlpha = fAnimPow;

		// queue up some vectors
		Vector3 vScale = fScale * m_vOriginalScale;

		// lerp the scale
		Transform tTransform = this.gameObject.transform;
		tTransform.localScale = vScale;

		float fCornerScale = 0.7f;
		// The corner scale is 0.9 at m_fAnim 1 and 0.7 at 0; m_fAnim 0.5 gives 0.75.
		fCornerScale += m_fAnim * m_fAnim * 0.2f;

		if (m_fLife <= 0.0f)
		{
			m_CrosshairManager.RemoveCrosshair(this);
		}
		else
		{
			CrosshairSprite.alpha = m_fLife * m_fAlpha;

			// The corners turn from 0 degrees at m_fAnim 1 to 90 degrees at m_fAnim 0.
			Quaternion rot = Quaternion.Euler(new Vector3(0,0,MathUtil.EaseIn(1.0f - m_fAnim) * 90.0f));
			for (int i = 0; i < Corners.Length; i++)
			{
				Corners[i].alpha = m_fLife * m_fAlpha;

				Corners[i].gameObject.transform.localScale = fCornerScale * m_aOriginalCornerScale[i];
				Corners[i].gameObject.transform.localRotation = rot;
			}
		}
	}

}
