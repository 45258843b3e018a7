using UnityEngine;

// The weapon details screen's weapon view (a render to texture in the game; nothing is drawn here): the pivot the model hangs from.
public class FrontEndWeaponRenderToTexture : MonoBehaviour
{
	public Transform			m_WeaponPivot;

	public Transform GetWeaponPivotNode()
	{
		return m_WeaponPivot != null ? m_WeaponPivot : transform;
	}

	// centres the model on the pivot
	public void Align3DWeaponAndCamera(FrontEndWeaponModel model)
	{
		model.GetRootNode().transform.localPosition = Vector3.zero;
	}
}
