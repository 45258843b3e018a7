/*
 * Keeps a list of shootables without duplicates, filters it down to the live ones on request, and
 * applies explosion damage to those with falloff by distance.
 */
using UnityEngine;
using System.Collections.Generic;

// the shootable things of the level
public class EntityManager
{
	private List<PTShootableGameObject> m_aShootables = new List<PTShootableGameObject>();
	/// <summary>
	/// Reused buffer: each GetActiveShootables call clears and refills it, so a list a caller holds
	/// changes on the next call.
	/// </summary>
	private List<PTShootableGameObject> m_aActiveShootables = new List<PTShootableGameObject>();

	//-------------------------------------------------------------------------------
	public void AddShootable(PTShootableGameObject shootable)
	{
		if (!m_aShootables.Contains(shootable))
		{
			m_aShootables.Add(shootable);
		}
	}

	//-------------------------------------------------------------------------------
	public void RemoveShootable(PTShootableGameObject shootable)
	{
		m_aShootables.Remove(shootable);
	}

	//-------------------------------------------------------------------------------
	// the shootables that are in play now (alive and active)
	public List<PTShootableGameObject> GetActiveShootables()
	{
		m_aActiveShootables.Clear();
		foreach (PTShootableGameObject shootable in m_aShootables)
		{
			// Destroyed Unity objects compare equal to null, so they are skipped rather than
			// touched.
			if (shootable != null && shootable.gameObject.activeInHierarchy && !shootable.IsDead())
			{
				m_aActiveShootables.Add(shootable);
			}
		}
		return m_aActiveShootables;
	}

	//-------------------------------------------------------------------------------
	// full damage inside the kill radius, falling off linearly to none at the outer radius
	public void DoExplosion(PTExplosionInfo explo)
	{
		// The copy keeps the loop's list fixed even if GetActiveShootables is called again while
		// the loop runs.
		List<PTShootableGameObject> aHit = new List<PTShootableGameObject>(GetActiveShootables());
		foreach (PTShootableGameObject shootable in aHit)
		{
			float fDist = (shootable.GetCenterPosInWorldCoords() - explo.vPos).magnitude;
			if (fDist <= explo.fKillRadius)
			{
				shootable.ApplyDamage(explo.fDamage);
			}
			else if (fDist < explo.fOuterRadius)
			{
				// Example: kill radius 2, outer radius 6 and distance 4 give (6-4)/(6-2) = 0.5, so
				// half damage.
				float fFalloff = (explo.fOuterRadius - fDist) / (explo.fOuterRadius - explo.fKillRadius);
				shootable.ApplyDamage(explo.fDamage * fFalloff);
			}
		}
	}
}
