// Stand-in for Prime31's Google Cloud Messaging plugin (GoogleCloudMessaging), written for this project.
//
// Run/test controls (public static):
// - s_RegisterHandler(senderId): called by register(); it decides, now or later, by calling
//   GoogleCloudMessagingManager.RaiseRegistrationSucceeded(deviceToken) or RaiseRegistrationFailed(error).
//   No handler: register() raises registrationFailedEvent("no register handler") at once.
// - Records: s_aRegisteredSenderIds.
using System;
using System.Collections.Generic;

public static class GoogleCloudMessaging
{
	public static Action<string> s_RegisterHandler;
	public static List<string> s_aRegisteredSenderIds = new List<string>();

	public static void register(string gcmSenderId)
	{
		s_aRegisteredSenderIds.Add(gcmSenderId);
		if (s_RegisterHandler != null)
		{
			s_RegisterHandler(gcmSenderId);
		}
		else
		{
			GoogleCloudMessagingManager.RaiseRegistrationFailed("no register handler");
		}
	}
}
