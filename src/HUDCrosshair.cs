using UnityEngine;

// base of the HUD reticles: a reticle starts at full life, fades its life away when it is no longer kept up by
// UpdateState, and then hands itself to the manager with RemoveCrosshair
public class HUDCrosshair : MonoBehaviour
{
	protected HUDCrosshairManager m_CrosshairManager = new HUDCrosshairManager();

	protected float m_fLife = 1.0f;
	protected float m_fAlpha = 1.0f;
	protected Vector3 m_vOriginalScale = Vector3.one;

	//-------------------------------------------------------------------------------
	public virtual void Awake()
	{
		m_vOriginalScale = this.transform.localScale;
	}

	//-------------------------------------------------------------------------------
	void Start()
	{
		Init();
	}

	//-------------------------------------------------------------------------------
	public virtual void Init()
	{
		m_fLife = 1.0f;
		m_fAlpha = 1.0f;
	}

	//-------------------------------------------------------------------------------
	public virtual void UpdateState(Vector3 vPos, float fAnim)
	{
		this.transform.localPosition = vPos;
		// Each call restores full life. A reticle must be updated again within one second or it
		// fades out.
		m_fLife = 1.0f;
	}

	//-------------------------------------------------------------------------------
	public virtual void Update()
	{
		// Life falls by the elapsed seconds. From 1.0 it reaches zero after one second without
		// UpdateState.
		m_fLife -= Time.deltaTime;
		if (m_fLife <= 0.0f)
		{
			m_CrosshairManager.RemoveCrosshair(this);
		}
	}
}
