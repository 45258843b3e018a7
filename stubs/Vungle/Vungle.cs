// Stand-in for the Vungle Unity plugin (global namespace), written for this project: records what it is asked and
// raises its event when a test says so.
// Controls: Vungle.s_bAdvertAvailable (an advert is cached and ready; default false), Vungle.s_iDisplayCount (recorded),
//   Vungle.RaiseAdWatched(bool bFully) (raises onAdViewedEvent: watched all or a third).
using System;

public static class Vungle
{
	public static event Action<double, double> onAdViewedEvent;

	public static bool s_bAdvertAvailable = false;
	public static int s_iDisplayCount = 0;

	public static void init(string strAndroidAppId, string strIosAppId)
	{
	}

	public static bool isAdvertAvailable()
	{
		return s_bAdvertAvailable;
	}

	public static void displayAdvert(bool bShowCloseButtonOnIncentivized)
	{
		s_iDisplayCount++;
	}

	public static void RaiseAdWatched(bool bFully)
	{
		double dTotal = 30.0;
		if (onAdViewedEvent != null)
		{
			onAdViewedEvent(bFully ? dTotal : dTotal / 3.0, dTotal);
		}
	}
}
