using UnityEngine;
using System.Collections.Generic;

// the HUD's reticles and bullet holes, made from their prefabs under the HUD's crosshair root
public class HUDCrosshairManager
{
	private GameObject m_Root;
	private List<HUDCrosshair> m_aCrosshairs = new List<HUDCrosshair>();

	//-------------------------------------------------------------------------------
	public HUDCrosshairManager(GameObject root)
	{
		m_Root = root;
	}

	//-------------------------------------------------------------------------------
	public HUDCrosshair AddCrosshair(GameObject prefab, Vector3 vPos)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (m_Root != null)
		{
			go.transform.parent = m_Root.transform;
			go.transform.localScale = prefab.transform.localScale;
		}
		go.SetActive(true);

		HUDCrosshair crosshair = go.GetComponent<HUDCrosshair>();
		crosshair.OnAdded(this);
		crosshair.UpdateState(vPos, 1.0f);
		m_aCrosshairs.Add(crosshair);
		return crosshair;
	}

	//-------------------------------------------------------------------------------
	public void RemoveCrosshair(HUDCrosshair crosshair)
	{
		if (m_aCrosshairs.Remove(crosshair))
		{
			Object.Destroy(crosshair.gameObject);
		}
	}
}
