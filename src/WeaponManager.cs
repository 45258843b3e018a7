/*
 * Keeps one front-end model per weapon id in a lazily created single instance.
 */
using System.Collections.Generic;
using UnityEngine;

// Loads the weapons' front-end models, one per weapon, kept for reuse.
public class WeaponManager
{
	private static WeaponManager s_Instance = null;

	private Dictionary<string, FrontEndWeaponModel> m_FrontEndWeapons = new Dictionary<string, FrontEndWeaponModel>();

	public static WeaponManager GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new WeaponManager();
		}
		return s_Instance;
	}

	public FrontEndWeaponModel LoadAndInitFrontEndWeapon(GameDataStoreWeaponItem weapon)
	{
		if (weapon == null)
		{
			return null;
		}

		FrontEndWeaponModel model;
		// A cached model is reused only while its root node is still a live object; otherwise a
		// new root with a GunModel replaces the entry.
		if (m_FrontEndWeapons.TryGetValue(weapon.GetID(), out model) && model.GetRootNode())
		{
			return model;
		}

		GameObject root = new GameObject("FrontEndWeapon_" + weapon.GetID());
		root.AddComponent<GunModel>();
		model = new FrontEndWeaponModel(weapon, root);
		m_FrontEndWeapons[weapon.GetID()] = model;
		return model;
	}
}
