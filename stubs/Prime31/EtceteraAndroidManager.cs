// Stand-in for Prime31's EtceteraAndroidManager, written for this project: the alert button event. It fires only
// when a run or test calls RaiseAlertButtonClicked(buttonText) (the text of the button the player pressed).
// Reset() drops the subscribers.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	public static void RaiseAlertButtonClicked(string buttonText)
	{
		if (alertButtonClickedEvent != null)
		{
			alertButtonClickedEvent(buttonText);
		}
	}

	public static void Reset()
	{
		alertButtonClickedEvent = null;
	}
}
