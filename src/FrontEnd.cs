using UnityEngine;

/// <summary>
/// The start of the front end, on the UI root: loads the strings and the game data, registers every screen below
/// the root with UIScreenManager, opens the first front-end screen and runs the screens every frame. When the UI
/// exits with a mission chosen (Globals.SetNextLevel), the mission's level is loaded.
/// </summary>
public class FrontEnd : MonoBehaviour
{
	// Set before the game hands over to another app (web view, offer wall, sign-in...), so that coming back to the
	// game is not taken for a return from the background.
	public static bool s_ReturningFromThirdParty = false;

	bool m_bBegun = false;
	bool m_bLevelRequested = false;

	void Awake()
	{
		PTLocalisation.Initialise();
		Text.Load();
		GameData.GetInstance();
		PTAchievements.GetInstance().Load();
	}

	// On the first frame, once every object of the scene has run its Start (the screens set themselves up there).
	void Begin()
	{
		UIScreenManager screenManager = UIScreenManager.GetInstance();
		screenManager.Init();
		screenManager.AddScreens(gameObject);
		string strFirstScreen = Globals.GetFirstFrontEndScreen();
		if (strFirstScreen == "ChallengeMap")
		{
			// Back from a mission: centre the map on the furthest unlocked challenge and reveal what is new.
			UIScreen_ChallengeMap.PrepareMap(true);
			screenManager.ActivateScreen(strFirstScreen, EUIScreenActivate.Normal);
			UIScreen_ChallengeMap.GetInstance().BeginUnlockSequence();
		}
		else
		{
			screenManager.ActivateScreen(strFirstScreen, EUIScreenActivate.Normal);
		}
		PTServerSettings.GetInstance().DownloadIfDue();
	}

	void Update()
	{
		if (!m_bBegun)
		{
			m_bBegun = true;
			Begin();
		}
		UIScreenManager screenManager = UIScreenManager.GetInstance();
		screenManager.Process(Time.deltaTime);
		PTAchievements.GetInstance().Update();

		GameDataChallenge nextLevel = Globals.GetNextLevel();
		if (!m_bLevelRequested && nextLevel != null && !screenManager.IsActive())
		{
			m_bLevelRequested = true;
			Debug.Log("FrontEnd: launching '" + nextLevel.GetLevelID() + "'");
			Application.LoadLevel(nextLevel.GetLevelID());
		}
	}

	void OnApplicationPause(bool bPaused)
	{
		if (bPaused)
		{
			return;
		}
		if (s_ReturningFromThirdParty)
		{
			s_ReturningFromThirdParty = false;
		}
		else
		{
			// Back from the background: the settings (and with them the back end) may be due for a refresh.
			PTServerSettings.GetInstance().DownloadIfDue();
		}
	}
}
