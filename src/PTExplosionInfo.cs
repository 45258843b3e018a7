using UnityEngine;

// an explosion for the entity manager: full damage inside the kill radius, falling off to nothing at the outer radius
public struct PTExplosionInfo
{
	public Vector3 vPos;
	public float fKillRadius;
	public float fOuterRadius;
	public float fDamage;
}
