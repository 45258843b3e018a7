// Stand-in for the Supersonic (ironSource) plugin's SupersonicEvents, written for this project: the offer wall
// events. The credit and show failure events fire only when a run or test calls the matching Raise* method (e.g.
// RaiseOWAdCredited with {"credits": 50}); Supersonic.showOfferWall raises the show failure itself when no handler
// is set. The others never fire.
using System;
using System.Collections.Generic;

public static class SupersonicEvents
{
	public static event Action<Dictionary<string, object>> onOWAdCreditedEvent;
	public static event Action onOWDidCloseEvent;
	public static event Action<string> onOWShowFailEvent;
	public static event Action onOWShowSuccessEvent;
	public static event Action<string> onGetOWCreditsFailedEvent;

	public static void RaiseOWAdCredited(Dictionary<string, object> credits)
	{
		if (onOWAdCreditedEvent != null)
		{
			onOWAdCreditedEvent(credits);
		}
	}

	public static void RaiseOWShowFail(string error)
	{
		if (onOWShowFailEvent != null)
		{
			onOWShowFailEvent(error);
		}
	}
}
