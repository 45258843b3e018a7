/*
 * Holds the in-game HUD state: pop-up messages created in Start and ticked each frame, per-perk
 * counts loaded by InitPerks and zeroed by CleanUpPerks, a grenade aiming system that exists only
 * while grenades are equipped, and a pause toggle. ShowMessage relies on Start having created the
 * message queue, and ThrowGrenade can only succeed after InitPerks has given grenades a count.
 */
using UnityEngine;

// the in-game HUD: pop-up messages, the equipped perks and the pause button
public class HUD : MonoBehaviour
{
	public GameObject m_3DRoot;
	public GameObject m_PausePanel;

	private HUDPopUpMessages m_PopUpMessages;
	private GrenadeAimingSystem m_GrenadeAimingSystem;
	/// <summary>
	/// Indexed by (int)EPerk, one slot per perk; a count only goes down through ThrowGrenade.
	/// </summary>
	private int[] m_aPerkCounts = new int[(int)EPerk.Count];

	//-------------------------------------------------------------------------------
	void Start()
	{
		m_PopUpMessages = new HUDPopUpMessages(this);
		if (m_PausePanel != null)
		{
			m_PausePanel.SetActive(false);
		}
	}

	//-------------------------------------------------------------------------------
	void Update()
	{
		m_PopUpMessages.Update(Time.deltaTime);
	}

	//-------------------------------------------------------------------------------
	public GameObject Get3DRoot()
	{
		// Falls back to the HUD's own object when no 3D root is assigned, so callers always get a
		// GameObject.
		return (m_3DRoot != null) ? m_3DRoot : this.gameObject;
	}

	//-------------------------------------------------------------------------------
	// screen pixels (0,0 bottom left) to NGUI units under the HUD's root (0,0 at the centre)
	public Vector2 GetNGUICoords(Vector3 vScreenPos)
	{
		UIRoot root = Get3DRoot().GetComponent<UIRoot>();
		// Both axes scale by activeHeight / Screen.height. Example: on a 1920x1080 screen with
		// activeHeight 720 the scale is 0.667, and the pixel (1920, 1080) maps to (640, 360).
		// Without a UIRoot the scale is 1 and only the centring applies.
		float fScale = (root != null) ? (float)root.activeHeight / Screen.height : 1.0f;
		return new Vector2((vScreenPos.x - Screen.width * 0.5f) * fScale, (vScreenPos.y - Screen.height * 0.5f) * fScale);
	}

	//-------------------------------------------------------------------------------
	public void ShowMessage(string strMessage, string strMsgID = null)
	{
		m_PopUpMessages.ShowMessage(strMessage, strMsgID);
	}

	//-------------------------------------------------------------------------------
	// the perks equipped for this mission, with their starting counts
	public void InitPerks()
	{
		GameDataPerks perkData = GameData.GetInstance().GetPerkData();
		for (int i = 0; i < (int)EPerk.Count; i++)
		{
			GameDataPerk perk = perkData.GetPerk((EPerk)i);
			// Unequipped perks get 0, so GetPerkCount and ThrowGrenade treat them as absent.
			m_aPerkCounts[i] = perk.IsEquipped() ? perk.GetInitialQuantity() : 0;
		}

		// The aiming system is built only when grenades are available; otherwise it stays null,
		// which ThrowGrenade checks.
		if (m_aPerkCounts[(int)EPerk.Grenades] > 0)
		{
			m_GrenadeAimingSystem = new GrenadeAimingSystem();
			m_GrenadeAimingSystem.Init();
		}
	}

	//-------------------------------------------------------------------------------
	public void CleanUpPerks()
	{
		for (int i = 0; i < (int)EPerk.Count; i++)
		{
			m_aPerkCounts[i] = 0;
		}

		if (m_GrenadeAimingSystem != null)
		{
			m_GrenadeAimingSystem.Reset();
			m_GrenadeAimingSystem = null;
		}
	}

	//-------------------------------------------------------------------------------
	public int GetPerkCount(EPerk ePerk)
	{
		return m_aPerkCounts[(int)ePerk];
	}

	//-------------------------------------------------------------------------------
	// the grenade perk's button: throws at the target under the pointer
	public bool ThrowGrenade()
	{
		if (m_GrenadeAimingSystem == null || m_aPerkCounts[(int)EPerk.Grenades] <= 0)
		{
			return false;
		}

		// A grenade is used up only when the aiming system reports a throw; a failed throw keeps
		// the count.
		if (m_GrenadeAimingSystem.ThrowGrenade())
		{
			m_aPerkCounts[(int)EPerk.Grenades]--;
			return true;
		}
		return false;
	}

	//-------------------------------------------------------------------------------
	// the pause button: pauses the mission and shows the pause panel, or resumes
	public void OnPausePressed()
	{
		Gameplay gp = Gameplay.GetInstance();
		// The new state is the opposite of the current one, and the panel follows it.
		bool bPause = !gp.IsPaused();
		gp.SetPaused(bPause);

		if (m_PausePanel != null)
		{
			m_PausePanel.SetActive(bPause);
		}
		SoundManager.Play(SoundManager.ESound.UI_Pause);
	}
}
