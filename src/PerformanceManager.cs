using UnityEngine;

/// <summary>
/// Rates the device (by its memory) so that heavy effects and textures are left out on weak ones, and keeps the
/// low-resolution scene rendering switch.
/// </summary>
public class PerformanceManager
{
	public enum EPerformanceLevel
	{
		Low,
		Medium,
		High,
	}

	static PerformanceManager	s_Instance		= null;

	bool						m_bLowResSceneRender	= false;

	public static PerformanceManager GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new PerformanceManager();
			s_Instance.m_bLowResSceneRender = DeviceIsLowPerformer();
		}
		return s_Instance;
	}

	public static EPerformanceLevel GetGPUPerfLevel()
	{
		int iMemoryMB = SystemInfo.systemMemorySize;
		if (iMemoryMB < 1024)
		{
			return EPerformanceLevel.Low;
		}
		if (iMemoryMB < 2048)
		{
			return EPerformanceLevel.Medium;
		}
		return EPerformanceLevel.High;
	}

	public static bool DeviceIsLowPerformer()
	{
		return GetGPUPerfLevel() == EPerformanceLevel.Low;
	}

	// Google Play Games runs on every device the game installs on (Android with Play services).
	public static bool DeviceIsCompatible()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public void ToggleLowResSceneRenderEnable()
	{
		m_bLowResSceneRender = !m_bLowResSceneRender;
	}

	public bool GetLowResSceneRenderEnable()
	{
		return m_bLowResSceneRender;
	}
}
