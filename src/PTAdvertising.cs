/*
 * Wraps the video advert library with a lazy one-time initialisation, a server switch and a single
 * static finish callback. DisplayVideoAdvert plays only when adverts are enabled and one is
 * available; OnAdViewed then tells the callback whether the whole advert was watched.
 */
using UnityEngine;

// Rewarded video adverts over Vungle. The server setting "VideoAds.Enabled" switches them off.
public class PTAdvertising
{
	public delegate void VideoAdvertFinishedDelegate(bool bAllowReward);

	private const string c_strVungleAppId = "YOUR_VUNGLE_APP_ID";

	private static bool s_bInitialised = false;
	private static bool s_bEnabled = true;
	private static bool s_bPlaying = false;
	private static string s_strPlacement = null;
	private static VideoAdvertFinishedDelegate s_FinishedDelegate = null;

	private static void Initialise()
	{
		if (!s_bInitialised)
		{
			s_bInitialised = true;
			Vungle.init(c_strVungleAppId, string.Empty);
		}
	}

	public static void OnServerSettingsDownloaded()
	{
		// Defaults to enabled when the setting is missing.
		s_bEnabled = PTServerSettings.GetInstance().GetBool("VideoAds.Enabled", true);
	}

	// Vungle caches adverts itself once initialised; the placement is only remembered.
	public static void CacheVideoAdvert(string strPlacement)
	{
		Initialise();
		s_strPlacement = strPlacement;
	}

	public static bool IsVideoAdvertAvailable(string strPlacement)
	{
		Initialise();
		return s_bEnabled && Vungle.isAdvertAvailable();
	}

	public static void SetVideoAdvertFinishedDelegate(VideoAdvertFinishedDelegate finishedDelegate)
	{
		s_FinishedDelegate = finishedDelegate;
	}

	public static void ClearVideoAdvertFinishedDelegate()
	{
		s_FinishedDelegate = null;
	}

	public static void DisplayVideoAdvert(string strPlacement)
	{
		if (IsVideoAdvertAvailable(strPlacement))
		{
			s_strPlacement = strPlacement;
			s_bPlaying = true;
			// Removing before adding keeps exactly one subscription, so repeated displays don't
			// run OnAdViewed more than once per view.
			Vungle.onAdViewedEvent -= OnAdViewed;
			Vungle.onAdViewedEvent += OnAdViewed;
			Vungle.displayAdvert(false);
		}
	}

	// A reward is allowed only when the whole advert was watched.
	private static void OnAdViewed(double dTimeWatched, double dTotalDuration)
	{
		// Unsubscribes first, so only a view started by DisplayVideoAdvert reaches the callback.
		// Example: 29.5 s watched of a 30 s advert gives false, and 30 s of 30 gives true.
		Vungle.onAdViewedEvent -= OnAdViewed;
		s_bPlaying = false;
		if (s_FinishedDelegate != null)
		{
			s_FinishedDelegate(dTimeWatched >= dTotalDuration);
		}
	}

	public static string GetVideoAdvertStateDebugString()
	{
		return (s_bEnabled ? "Enabled" : "Disabled") + ", " + (Vungle.isAdvertAvailable() ? "Available" : "Not available") +
			(s_bPlaying ? ", Playing " + s_strPlacement : string.Empty);
	}
}
