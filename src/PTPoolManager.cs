/*
 * Keys pools by prefab and creates each pool on its first GetPool. Pooled objects go back through
 * the pool stored on their PTPoolable; anything else is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

// the pools, one per prefab; pooled objects return themselves with ReturnToPool
public static class PTPoolManager
{
	private static Dictionary<GameObject, PTPool> s_Pools = new Dictionary<GameObject, PTPool>();

	//-------------------------------------------------------------------------------
	public static PTPool GetPool(GameObject prefab, int iNumToPreInstantiate = 0, Transform parent = null)
	{
		PTPool pool;
		if (!s_Pools.TryGetValue(prefab, out pool))
		{
			// The pre-instantiate count and parent matter only on the first request for a prefab;
			// later calls get the existing pool unchanged.
			pool = new PTPool(prefab, iNumToPreInstantiate, parent);
			s_Pools[prefab] = pool;
		}
		return pool;
	}

	//-------------------------------------------------------------------------------
	public static void ReturnToPool(GameObject go)
	{
		PTPoolable poolable = go.GetComponent<PTPoolable>();
		if (poolable != null && poolable.GetPool() != null)
		{
			poolable.GetPool().Return(go);
		}
		else
		{
			Object.Destroy(go);
		}
	}

	//-------------------------------------------------------------------------------
	public static void Clear()
	{
		// Only the map is emptied; the next GetPool for a prefab builds a fresh pool.
		s_Pools.Clear();
	}
}
