/*
 * Named UI colours from 0–255 channels; FromRGBA(25, 153, 25) gives roughly (0.098, 0.6, 0.098,
 * 1).
 */
using UnityEngine;

public class UIColors
{

	public static Color TITLE_SUCCESS = FromRGBA(25, 153, 25, 255);
	public static Color TITLE_FAILURE = FromRGBA(225, 3, 3, 255);

	public static Color FromRGBA(int r, int g, int b, int a = 255)
	{
		return new Color(r/255.0f, g/255.0f, b/255.0f, a/255.0f);
	}
}
