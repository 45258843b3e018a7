/*
 * Alloc reuses the most recently freed instance or makes a new one, so the pool grows without a
 * limit; Return deactivates an instance and puts it back. Each instance's PTPoolable components
 * are given their pool when the instance is created, and are notified on every alloc and return.
 */
using UnityEngine;
using System.Collections.Generic;

// a pool of instances of one prefab (its root carries a PTPoolable); free instances are kept inactive
public class PTPool
{
	private GameObject m_Prefab;
	private Transform m_Parent;
	private List<GameObject> m_aFree = new List<GameObject>();
	private List<GameObject> m_aUsed = new List<GameObject>();

	//-------------------------------------------------------------------------------
	public PTPool(GameObject prefab, int iNumToPreInstantiate, Transform parent)
	{
		m_Prefab = prefab;
		m_Parent = parent;
		for (int i = 0; i < iNumToPreInstantiate; i++)
		{
			m_aFree.Add(CreateInstance());
		}
	}

	//-------------------------------------------------------------------------------
	private GameObject CreateInstance()
	{
		GameObject go = (GameObject)Object.Instantiate(m_Prefab);
		// Instantiate appends "(Clone)" to the name; resetting it keeps pooled objects findable
		// under the prefab's name.
		go.name = m_Prefab.name;
		if (m_Parent != null)
		{
			go.transform.parent = m_Parent;
			// Reparenting keeps world scale, so the prefab's local scale is set again under the
			// new parent.
			go.transform.localScale = m_Prefab.transform.localScale;
		}
		go.SetActive(false);
		foreach (PTPoolable p in go.GetComponents<PTPoolable>())
		{
			p.SetPool(this);
		}
		return go;
	}

	//-------------------------------------------------------------------------------
	public GameObject Alloc(Vector3 vPos, Quaternion rot)
	{
		GameObject go;
		if (m_aFree.Count > 0)
		{
			go = m_aFree[m_aFree.Count - 1];
			m_aFree.RemoveAt(m_aFree.Count - 1);
		}
		else
		{
			go = CreateInstance();
		}
		m_aUsed.Add(go);

		go.transform.position = vPos;
		go.transform.rotation = rot;
		// The object is activated before OnAllocFromPool, so the callbacks run on an active
		// object.
		go.SetActive(true);

		foreach (PTPoolable p in go.GetComponents<PTPoolable>())
		{
			p.OnAllocFromPool();
		}
		return go;
	}

	//-------------------------------------------------------------------------------
	public void Return(GameObject go)
	{
		// An object this pool did not hand out, or one already returned, is ignored, so a second
		// Return cannot add it to the free list twice.
		if (!m_aUsed.Remove(go))
		{
			return;
		}

		foreach (PTPoolable p in go.GetComponents<PTPoolable>())
		{
			p.OnReturnToPool();
		}
		go.SetActive(false);
		m_aFree.Add(go);
	}
}
