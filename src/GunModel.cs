using UnityEngine;

// The 3D gun on the weapon screens. There is no renderer here: it keeps the upgrade levels (body, clip, sights) it shows.
public class GunModel : MonoBehaviour
{
	private int	m_iBodyLevel;
	private int	m_iClipLevel;
	private int	m_iSightsLevel;

	public void ApplyUpgradeLevels(int iBody, int iClip, int iSights)
	{
		m_iBodyLevel = iBody;
		m_iClipLevel = iClip;
		m_iSightsLevel = iSights;
	}

	public int GetBodyLevel()
	{
		return m_iBodyLevel;
	}

	public int GetClipLevel()
	{
		return m_iClipLevel;
	}

	public int GetSightsLevel()
	{
		return m_iSightsLevel;
	}
}
