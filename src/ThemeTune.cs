// The front-end theme tune's mute state and volume (SoundManager passes its music settings through here).
public class ThemeTune
{
	private static bool s_bMuted = false;
	private static float s_fVolume = 1.0f;

	public static void Mute()
	{
		s_bMuted = true;
	}

	public static void UnMute()
	{
		s_bMuted = false;
	}

	public static bool Muted()
	{
		return s_bMuted;
	}

	public static void SetVolume(float fVolume)
	{
		s_fVolume = fVolume;
	}
}
