/*
 * Small helpers for finding, activating and placing GameObjects in the scene hierarchy.
 */
using UnityEngine;

public static class SceneUtil
{
	// Finds a child (active or not) by name below parent; the whole tree unless bRecursive is false.
	public static GameObject FindChildGameObject(GameObject parent, string strName, bool bRecursive = true)
	{
		if (parent == null)
		{
			return null;
		}
		Transform t = parent.transform;
		// Direct children are checked before any grandchild, so a direct child wins over a deeper
		// one of the same name. Deeper levels are then searched one child's subtree at a time.
		for (int i = 0; i < t.childCount; ++i)
		{
			GameObject child = t.GetChild(i).gameObject;
			if (child.name == strName)
			{
				return child;
			}
		}
		if (bRecursive)
		{
			for (int i = 0; i < t.childCount; ++i)
			{
				GameObject found = FindChildGameObject(t.GetChild(i).gameObject, strName, true);
				if (found != null)
				{
					return found;
				}
			}
		}
		return null;
	}

	public static void RecursiveSetActive(GameObject obj, bool bActive)
	{
		if (obj == null)
		{
			return;
		}
		// Sets each object's own active flag, so every descendant also ends up in the requested
		// state, not just the root.
		obj.SetActive(bActive);
		for (int i = 0; i < obj.transform.childCount; ++i)
		{
			RecursiveSetActive(obj.transform.GetChild(i).gameObject, bActive);
		}
	}

	public static void SetX(GameObject obj, float fX)
	{
		Vector3 vPos = obj.transform.localPosition;
		vPos.x = fX;
		obj.transform.localPosition = vPos;
	}
}
