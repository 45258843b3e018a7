/*
 * Small float helpers for clamping, blending and easing, plus an MD5 digest of a UTF-8 string as
 * 32 lowercase hex characters.
 */
using System.Text;

public static class MathUtil
{
	public static float Max(float a, float b)
	{
		return (a > b) ? a : b;
	}

	public static float Clamp(float fValue, float fMin, float fMax)
	{
		return (fValue < fMin) ? fMin : ((fValue > fMax) ? fMax : fValue);
	}

	public static float Lerp(float a, float b, float t)
	{
		return a + (b - a) * Clamp(t, 0.0f, 1.0f);
	}

	// Quadratic ease in: slow start, fast end.
	public static float EaseIn(float t)
	{
		return t * t;
	}

	// 0..1 with an overshoot before settling at 1 (pop-up scale).
	public static float BounceIn(float t)
	{
		const float s = 1.70158f;
		// Shifted so t runs from -1 to 0. An input of 0 gives 0 and 1 gives 1, while 0.8 gives
		// about 1.046, which is the overshoot.
		t = Clamp(t, 0.0f, 1.0f) - 1.0f;
		return t * t * ((s + 1.0f) * t + s) + 1.0f;
	}

	public static string Md5Sum(string strToEncrypt)
	{
		byte[] aBytes = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		StringBuilder sb = new StringBuilder();
		foreach (byte b in aBytes)
		{
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
	}
}
