using UnityEngine;

// The 3D gun on the weapon screens. There is no renderer here, so the upgrade levels (body, clip, sights) it would show go nowhere.
public class GunModel : MonoBehaviour
{
	public void ApplyUpgradeLevels(int iBody, int iClip, int iSights)
	{
	}
}
