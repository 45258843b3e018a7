/*
 * Animates one HUD crosshair each frame. It stays alive only while something keeps calling
 * UpdateState. It spins slowly, and its scale and alpha follow the anim value. Once its life runs
 * out, it asks the crosshair manager to remove it.
 */
using UnityEngine;

public class HUDCrosshair_Basic : HUDCrosshair
{
	// the main cursor image
	public UISprite CrosshairSprite;
	public UISprite InnerSprite;

	// display state
	private bool m_bActive;
	private float m_fRot;

	// gameplay state
	private float m_fAnim;	// 1 = ready, 0 = disabled, in between is reloading

	//-------------------------------------------------------------------------------
	public override void Init()
	{
		m_bActive = true;
		m_fRot = 0.0f;
		m_fAnim = 1.0f;
	}

	//-------------------------------------------------------------------------------
	public override void UpdateState(Vector3 vPos, float fAnim)
	{
		// Marks the crosshair as fed this frame. Update clears the flag, so life decays only on
		// frames with no call here.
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
			// Once feeding stops, life drops by 4 per second, so a life of 1 reaches zero in 0.25
			// s.
			m_fLife -= fTimeStep * 4.0f;
		}
		else
		{
			m_bActive = false;
		}

		// update state-based animation

		m_fRot += fTimeStep * 0.125f;

		float fAnimPow = MathUtil.EaseIn(1.0f - m_fAnim);

		// Scale is (2 - fAnimPow) times life. An eased value of 0 draws the crosshair at double
		// its original scale, and an eased value of 1 draws it at its original scale.
		float fScale = (1.0f + 1.0f * (1.0f - fAnimPow)) * m_fLife;

		m_fAlpha = fAnimPow;

		// queue up some vectors
		Vector3 vRot = new Vector3(0, 0, m_fRot * 360.0f);
		Vector3 vScale = fScale * m_vOriginalScale;

		// apply the scale and rotation
		Transform tTransform = this.gameObject.transform;
		tTransform.localScale = vScale;
		tTransform.localRotation = Quaternion.Euler(vRot);
		// The inner sprite turns back at twice the parent's angle, so on screen it spins the
		// opposite way.
		InnerSprite.gameObject.transform.localRotation = Quaternion.Euler(-2*vRot);

		if (m_fLife <= 0.0f)
		{
			m_CrosshairManager.RemoveCrosshair(this);
		}
		else
		{

			CrosshairSprite.alpha = m_fLife * m_fAlpha;
			InnerSprite.alpha = m_fLife * m_fAlpha;
		}
	}

}
