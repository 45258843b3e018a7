/*
 * Keeps the scene's instance as a static singleton and spawns prefabs from its inspector array by
 * GameObject name. Instantiate allocates prefabs that carry PTPoolable from their pool and
 * instantiates others directly. It returns null when there is no instance or no prefab with that
 * name.
 */
using UnityEngine;

// the prefabs the gameplay spawns by name; poolable ones come from their pool
public class GlobalPrefabs : MonoBehaviour
{
	public GameObject[] m_Prefabs;
	public int m_iNumToPreInstantiate = 0;

	private static GlobalPrefabs s_Instance = null;

	//-------------------------------------------------------------------------------
	void Awake()
	{
		s_Instance = this;
	}

	//-------------------------------------------------------------------------------
	void OnDestroy()
	{
		// The static is cleared only when it still points here, so destroying an older instance
		// leaves a newer one in place.
		if (s_Instance == this)
		{
			s_Instance = null;
		}
	}

	//-------------------------------------------------------------------------------
	public static GlobalPrefabs GetInstance()
	{
		return s_Instance;
	}

	//-------------------------------------------------------------------------------
	public GameObject FindPrefab(string strName)
	{
		if (m_Prefabs != null)
		{
			foreach (GameObject prefab in m_Prefabs)
			{
				// The first prefab with a matching name wins, and null entries are skipped.
				if (prefab != null && prefab.name == strName)
				{
					return prefab;
				}
			}
		}
		return null;
	}

	//-------------------------------------------------------------------------------
	public static GameObject Instantiate(string strName, Vector3 vPos, Quaternion rot)
	{
		GameObject prefab = (s_Instance != null) ? s_Instance.FindPrefab(strName) : null;
		DebugUtil.Assert(prefab != null, "GlobalPrefabs: no prefab named '" + strName + "'");
		if (prefab == null)
		{
			return null;
		}

		if (prefab.GetComponent<PTPoolable>() != null)
		{
			// Every allocation from the pool passes the same pre-instantiate count.
			return PTPoolManager.GetPool(prefab, s_Instance.m_iNumToPreInstantiate, null).Alloc(vPos, rot);
		}
		return (GameObject)Object.Instantiate(prefab, vPos, rot);
	}
}
