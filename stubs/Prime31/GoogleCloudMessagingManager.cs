// Stand-in for Prime31's GoogleCloudMessagingManager, written for this project: the registration events. They fire
// only when a run or test calls RaiseRegistrationSucceeded(deviceToken) / RaiseRegistrationFailed(error)
// (GoogleCloudMessaging.register raises the failure itself when no handler is set).
using System;

public static class GoogleCloudMessagingManager
{
	public static event Action<string> registrationSucceededEvent;
	public static event Action<string> registrationFailedEvent;

	public static void RaiseRegistrationSucceeded(string deviceToken)
	{
		if (registrationSucceededEvent != null)
		{
			registrationSucceededEvent(deviceToken);
		}
	}

	public static void RaiseRegistrationFailed(string error)
	{
		if (registrationFailedEvent != null)
		{
			registrationFailedEvent(error);
		}
	}
}
