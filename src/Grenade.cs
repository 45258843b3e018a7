/*
 * Pooled grenade that flies on a ballistic arc from Throw, has its fuse cut short by the first
 * collision, and explodes when the fuse runs out in Update. The explosion hides the body, shows
 * and plays the child effects and the boom sound, and applies area damage through the entity
 * manager. Four seconds later Update returns the object to the pool. OnAllocFromPool resets the
 * timers and OnReturnToPool resets children and rigidbody, so each reuse starts from the same
 * state.
 */
using UnityEngine;

public class Grenade : PTPoolable
{
	public AudioSource m_BounceAudioSource;
	public AudioSource m_BoomAudioSource;

	/// <summary>
	/// Upper bound on the fuse left after the first impact; a longer remaining fuse is cut down to
	/// this, a shorter one is kept.
	/// </summary>
	public float m_DetonationTimeAfterImpact = 0.8f;
	public float m_DetonationTime = 4.0f;

	private bool m_bFirstCollision;
	private float m_fCleanupTimer;
	private float m_fDetonationTimer;

	public override void OnAllocFromPool()
	{
		m_fDetonationTimer = m_DetonationTime;
		m_fCleanupTimer = 0.0f;
		m_bFirstCollision = true;
	}

	public override void OnReturnToPool()
	{
		for (int i=0; i<transform.childCount; ++i)
		{
			GameObject child = transform.GetChild(i).gameObject;
			child.SetActive(false);
		}

		rigidbody.drag = 0.0f;
		rigidbody.angularDrag = 0.0f;
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;

		renderer.enabled = true;
		collider.enabled = true;
	}

	void Update()
	{
		if (m_fDetonationTimer > 0.0f)
		{
			// Clamping at zero makes the detonation branch run once per use, because the outer
			// test fails from then on.
			m_fDetonationTimer = Mathf.Max(0.0f, m_fDetonationTimer - Time.deltaTime);

			if (m_fDetonationTimer <= 0.0f)
			{
				collider.enabled = false;
				rigidbody.isKinematic = true;
				transform.rotation = Quaternion.identity;

				renderer.enabled = false;
				for (int i=0; i<transform.childCount; ++i)
				{
					GameObject child = transform.GetChild(i).gameObject;
					child.SetActive(true);

					if (child.particleSystem != null)
					{
						child.particleSystem.Play();
					}
				}
				
				m_BoomAudioSource.Play();
				
				PTExplosionInfo explo;
				explo.vPos = transform.position;
				explo.fKillRadius = 5.0f;
				explo.fOuterRadius = 7.5f;
				explo.fDamage = GameData.GetInstance().GetPerkStatValue(EPerk.Grenades, EPerkStat.Damage);
				Gameplay.GetInstance().GetEntityManager().DoExplosion(explo);
				
				// Leaves time for the effects and sound to play before the object goes back to the
				// pool.
				m_fCleanupTimer = 4.0f;
			}
		}

		if (m_fCleanupTimer > 0.0f)
		{
			m_fCleanupTimer = Mathf.Max(0.0f, m_fCleanupTimer - Time.deltaTime);

			if (m_fCleanupTimer <= 0.0f)
			{
				PTPoolManager.ReturnToPool(this.gameObject);
			}
		}
	}

	public void Throw(Vector3 vFrom, Vector3 vAt)
	{
		transform.position = vFrom;
		
		float heightDifference = vAt.y - vFrom.y;
		float gravity = Physics.gravity.y;
		
		Vector3 throwVec = vAt - vFrom;
		
		float distanceVec = throwVec.magnitude;
		// The apex of the arc sits a tenth of the straight-line distance above vFrom; if the
		// target is higher than half of that, the apex is raised to 0.25 above the target instead,
		// which keeps the target below the apex so c stays negative.
		float startHeight = distanceVec * 0.1f;
		
		if (vAt.y > vFrom.y + startHeight * 0.5f)
		{
			startHeight = vAt.y - vFrom.y + 0.25f;
		}
		
		// Worked example with gravity -9.81, from the origin to (10,0,0): apex 1, v1 ≈ 4.43
		// upward, v2 ≈ -4.43 on arrival, flight time t2 ≈ 0.90 s, horizontal speed ≈ 11.07.
		float v1 = Mathf.Sqrt(-2.0f * gravity * startHeight);
		
		float c = -(v1 * v1 + 2.0f * gravity*heightDifference);
		
		DebugUtil.Assert(c < 0.0f, "Velocity calc failed, can't hit target, initial y-speed is too low!");
		
		float v2 = -Mathf.Sqrt(-c);
		
		float t2 = (v2 - v1) / gravity;
		
		Vector3 vel = vAt - vFrom;
		vel.y = 0.0f; vel = vel / t2;
		vel.y = v1;
		
		rigidbody.AddForce(vel, ForceMode.VelocityChange);
		
		rigidbody.AddTorque(new Vector3(Random.Range(-50.0f, 50.0f), Random.Range(-50.0f, 50.0f), Random.Range(-50.0f, 50.0f)));
	}

	void OnCollisionEnter(Collision collision)
	{
		if (m_bFirstCollision)
		{
			m_bFirstCollision = false;
			
			if (m_BounceAudioSource != null)
			{
				m_BounceAudioSource.gameObject.SetActive(true);
				m_BounceAudioSource.Play();
			}

			rigidbody.drag = 0.75f;
			rigidbody.angularDrag = 4.0f;
			if (m_fDetonationTimer > m_DetonationTimeAfterImpact)
			{
				m_fDetonationTimer = m_DetonationTimeAfterImpact;
			}
		}
	}
}
