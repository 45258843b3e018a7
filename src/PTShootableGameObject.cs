/*
 * Start copies the hit points into health and, when a Gameplay instance exists, registers with its
 * entity manager. OnDestroy unregisters only if that registration happened. ApplyDamage lowers
 * health and calls OnKilled once, when health first reaches zero, and the default OnKilled just
 * deactivates the object.
 */
using UnityEngine;

// something in the level that can be shot (and blown up); it joins the entity manager while it is alive
public class PTShootableGameObject : MonoBehaviour
{
	public float m_fHitPoints = 1.0f;
	public bool m_bAffectsCameraLook = true;
	public Renderer m_Renderer;

	/// <summary>
	/// Health is 0 until Start runs, so IsDead is true and ApplyDamage does nothing before then.
	/// </summary>
	protected float m_fHealth;
	protected bool m_bRegistered;

	//-------------------------------------------------------------------------------
	public virtual void Start()
	{
		m_fHealth = m_fHitPoints;
		Gameplay gp = Gameplay.GetInstance();
		if (gp != null)
		{
			gp.GetEntityManager().AddShootable(this);
			m_bRegistered = true;
		}
	}

	//-------------------------------------------------------------------------------
	public virtual void OnDestroy()
	{
		if (m_bRegistered && Gameplay.GetInstance() != null)
		{
			Gameplay.GetInstance().GetEntityManager().RemoveShootable(this);
		}
	}

	//-------------------------------------------------------------------------------
	public Renderer GetRenderer()
	{
		if (m_Renderer == null)
		{
			// Found once among the children and then cached in the inspector field.
			m_Renderer = GetComponentInChildren<Renderer>();
		}
		return m_Renderer;
	}

	//-------------------------------------------------------------------------------
	public bool AffectsCameraLook()
	{
		return m_bAffectsCameraLook;
	}

	//-------------------------------------------------------------------------------
	public Vector3 GetCenterPosInWorldCoords()
	{
		Renderer rend = GetRenderer();
		if (rend != null)
		{
			return rend.bounds.center;
		}
		return this.transform.position;
	}

	//-------------------------------------------------------------------------------
	public bool IsDead()
	{
		return m_fHealth <= 0.0f;
	}

	//-------------------------------------------------------------------------------
	public virtual void ApplyDamage(float fDamage)
	{
		if (IsDead())
		{
			return;
		}

		m_fHealth -= fDamage;
		if (m_fHealth <= 0.0f)
		{
			// Clamped to zero and then dead: with 1.0 hit points, 0.4 damage leaves 0.6, and a
			// further 0.7 gives -0.1 -> 0 and calls OnKilled; later hits return early.
			m_fHealth = 0.0f;
			OnKilled();
		}
	}

	//-------------------------------------------------------------------------------
	protected virtual void OnKilled()
	{
		this.gameObject.SetActive(false);
	}
}
