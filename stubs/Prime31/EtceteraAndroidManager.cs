// Stand-in for Prime31's EtceteraAndroidManager, written for this project: the alert button event (no alert is shown,
// so nothing raises it).
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
}
