using UnityEngine;

// A weapon's model as the front end shows it: a root node holding the GunModel, hung under a pivot while shown.
public class FrontEndWeaponModel
{
	private GameDataStoreWeaponItem	m_Weapon;
	private GameObject				m_RootNode;
	private GunModel				m_GunModel;

	public FrontEndWeaponModel(GameDataStoreWeaponItem weapon, GameObject rootNode)
	{
		m_Weapon = weapon;
		m_RootNode = rootNode;
		m_GunModel = rootNode.GetComponent<GunModel>();
		m_RootNode.SetActive(false);
	}

	public void SetActive(Transform pivot)
	{
		m_RootNode.transform.parent = pivot;
		m_RootNode.SetActive(true);
	}

	public void SetInactive()
	{
		m_RootNode.SetActive(false);
		m_RootNode.transform.parent = null;
	}

	public GameObject GetRootNode()
	{
		return m_RootNode;
	}

	public GunModel GetGunModel()
	{
		return m_GunModel;
	}

	public GameDataStoreWeaponItem GetWeapon()
	{
		return m_Weapon;
	}
}
