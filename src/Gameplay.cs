using UnityEngine;

// the mission being played: owns the HUD, the camera, the entity manager and the in-game UI; pauses and exits
public class Gameplay : MonoBehaviour
{
	public HUD m_HUD;
	public Camera m_Camera;
	public GameObject m_UIRoot;
	public string m_strFrontEndLevel = "FrontEnd";

	private static Gameplay s_Instance = null;

	private EntityManager m_EntityManager = new EntityManager();
	private bool m_bPaused;

	private float m_fUnpausableDeltaTime;
	private float m_fLastRealTime = -1.0f;
	private int m_iUnpausableFrame = -1;

	//-------------------------------------------------------------------------------
	public static Gameplay GetInstance()
	{
		return s_Instance;
	}

	//-------------------------------------------------------------------------------
	void Awake()
	{
		s_Instance = this;
		ScoreData.GetInstance().Reset();
	}

	//-------------------------------------------------------------------------------
	void OnDestroy()
	{
		if (s_Instance == this)
		{
			s_Instance = null;
			PTPoolManager.Clear();
		}
	}

	//-------------------------------------------------------------------------------
	// the in-game UI's screens are registered as the front end's are; the intro waits, paused, behind the perk selection
	void Start()
	{
		UIScreenManager screenManager = UIScreenManager.GetInstance();
		screenManager.Init();
		screenManager.AddScreens(m_UIRoot);
		SetPaused(true);
		screenManager.ActivateScreen("Dialog_PerkSelect", EUIScreenActivate.Normal);
	}

	//-------------------------------------------------------------------------------
	void Update()
	{
		UpdateUnpausableDeltaTime();
		UIScreenManager.GetInstance().Process(m_fUnpausableDeltaTime);
		PTAchievements.GetInstance().Update();
	}

	//-------------------------------------------------------------------------------
	private void UpdateUnpausableDeltaTime()
	{
		if (m_iUnpausableFrame == Time.frameCount)
		{
			return;
		}
		m_iUnpausableFrame = Time.frameCount;

		float fNow = Time.realtimeSinceStartup;
		m_fUnpausableDeltaTime = (m_fLastRealTime < 0.0f) ? 0.0f : Mathf.Min(fNow - m_fLastRealTime, Time.maximumDeltaTime);
		m_fLastRealTime = fNow;
	}

	//-------------------------------------------------------------------------------
	// the frame's time step, going on while the game is paused
	public float GetUnpausableDeltaTime()
	{
		UpdateUnpausableDeltaTime();
		return m_fUnpausableDeltaTime;
	}

	//-------------------------------------------------------------------------------
	public HUD GetHUD()
	{
		return m_HUD;
	}

	//-------------------------------------------------------------------------------
	public Camera GetCamera()
	{
		return (m_Camera != null) ? m_Camera : Camera.main;
	}

	//-------------------------------------------------------------------------------
	public EntityManager GetEntityManager()
	{
		return m_EntityManager;
	}

	//-------------------------------------------------------------------------------
	public bool IsPaused()
	{
		return m_bPaused;
	}

	//-------------------------------------------------------------------------------
	public void SetPaused(bool bPaused)
	{
		m_bPaused = bPaused;
		Time.timeScale = bPaused ? 0.0f : 1.0f;
	}

	//-------------------------------------------------------------------------------
	// the mission's intro waits, paused, behind the perk selection
	public void ResumeIntro()
	{
		SetPaused(false);
	}

	//-------------------------------------------------------------------------------
	// abandons the mission and goes back to the front end
	public void Exit()
	{
		SetPaused(false);
		if (m_HUD != null)
		{
			m_HUD.CleanUpPerks();
		}
		Application.LoadLevel(m_strFrontEndLevel);
	}
}
