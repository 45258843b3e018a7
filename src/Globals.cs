using UnityEngine;

/// <summary>
/// Game-wide switches and the hand-over between the front end and a mission: the screen the front end starts on
/// and the challenge to launch when the UI exits.
/// </summary>
public static class Globals
{
	public static bool			s_bNGUIEnabled				= true;

	static bool					s_bDebugInfoEnabled			= Debug.isDebugBuild;
	static bool					s_bDebugRenderingEnabled	= false;
	static bool					s_bCheatEnabled				= false;
	static bool					s_bObjectPoolingEnabled		= true;

	static string				s_strFirstFrontEndScreen	= "MainMenu";
	static GameDataChallenge	s_NextLevel					= null;

	public static bool DebugInfoEnabled()
	{
		return s_bDebugInfoEnabled;
	}

	public static void SetDebugInfoEnabled(bool bEnabled)
	{
		s_bDebugInfoEnabled = bEnabled;
	}

	public static bool DebugRenderingEnabled()
	{
		return s_bDebugRenderingEnabled;
	}

	public static void SetDebugRenderingEnabled(bool bEnabled)
	{
		s_bDebugRenderingEnabled = bEnabled;
	}

	// Invincibility cheat.
	public static bool IsCheatEnabled()
	{
		return s_bCheatEnabled;
	}

	public static void SetCheatEnabled(bool bEnabled)
	{
		s_bCheatEnabled = bEnabled;
	}

	// The FPS overlay follows the debug info switch (the dev menu toggles that one).
	public static bool IsFPSCountEnabled()
	{
		return s_bDebugInfoEnabled;
	}

	public static bool ObjectPoolingEnabled()
	{
		return s_bObjectPoolingEnabled;
	}

	public static void SetObjectPoolingEnabled(bool bEnabled)
	{
		s_bObjectPoolingEnabled = bEnabled;
	}

	public static void SetFirstFrontEndScreen(string strScreen)
	{
		s_strFirstFrontEndScreen = strScreen;
	}

	public static string GetFirstFrontEndScreen()
	{
		return s_strFirstFrontEndScreen;
	}

	public static void SetNextLevel(GameDataChallenge challenge)
	{
		s_NextLevel = challenge;
		GameData.GetInstance().SetCurrentChallenge(challenge);
	}

	public static GameDataChallenge GetNextLevel()
	{
		return s_NextLevel;
	}
}
