// This project's small stand-in for NGUITools (NGUI is outside code no registry serves): activation as NGUI does it
// (activating an object whose children are all inactive activates them too, the Unity 3.5 scheme).
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool bState)
	{
		if (go)
		{
			if (bState)
			{
				Activate(go.transform);
			}
			else
			{
				go.SetActive(false);
			}
		}
	}

	public static bool GetActive(GameObject go)
	{
		return go && go.activeInHierarchy;
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}
		for (int i = 0; i < t.childCount; ++i)
		{
			Activate(t.GetChild(i));
		}
	}
}
