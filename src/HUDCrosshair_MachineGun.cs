using UnityEngine;

public class HUDCrosshair_MachineGun : HUDCrosshair
{
	// the main cursor sprite container (which spins)
	public GameObject RotationOrigin;

	// the dashed bars at the corners of the cursor that scale out
	public GameObject DashesOrigin;

	// all the sprites that should be alpha-dimmed as the crosshair fades away
	public UISprite[] SpritesToAlpha;

	// display state
	private bool m_bActive;
	private float m_fRot;

	// gameplay state
	private float m_fAnim;	// 1 = ready, 0 = disabled, in between is reloading

	// animation state
	private float m_fSpinRate;
	private float m_fDashScale;

	//-------------------------------------------------------------------------------
	public override void Init()
	{
		m_bActive = true;
		m_fRot = 0.0f;
		m_fAnim = 1.0f;
		m_fSpinRate = 0.0f;
		m_fDashScale = 0.0f;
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
			m_fLife -= fTimeStep * 4.0f;
		}
		else
		{
			m_bActive = false;
		}

		// update state-based animation

		m_fDashScale = Mathf.Min(1.0f, m_fDashScale + fTimeStep * 0.3f);
		m_fSpinRate = Mathf.Min(0.7f, m_fSpinRate + fTimeStep * 0.5f);
		m_fRot += fTimeStep * m_fSpinRate;

		float fAnimPow = MathUtil.EaseIn(1.0f - m_fAnim);
		float fScale = m_fLife;
		m_fAlpha = fAnimPow;

		// queue up some vectors
		Vector3 vRot = new Vector3(0, 0, m_fRot * 360.0f);
		Vector3 vScale = fScale * m_vOriginalScale;

		float fDashScale = Mathf.SmoothStep(0.4f, 0.7f, m_fDashScale);

		// apply
		RotationOrigin.transform.localScale = vScale;
		RotationOrigin.transform.localRotation = Quaternion.Euler(vRot);

		DashesOrigin.transform.localScale = new Vector3(fDashScale, fDashScale, fDashScale);
		DashesOrigin.transform.localRotation = Quaternion.Euler(-2*vRot);

		if (m_fLife <= 0.0f)
		{
			m_CrosshairManager.RemoveCrosshair(this);
		}
		else
		{
			for (int i = 0; i < SpritesToAlpha.Length; i++)
			{
				SpritesToAlpha[i].alpha = m_fLife * m_fAlpha;
			}
		}
	}

}
