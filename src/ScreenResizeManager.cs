using UnityEngine;

/// <summary>
/// The screen size the UI lays out for (the device's screen).
/// </summary>
public static class ScreenResizeManager
{
	public static int width
	{
		get { return Screen.width; }
	}

	public static int height
	{
		get { return Screen.height; }
	}
}
