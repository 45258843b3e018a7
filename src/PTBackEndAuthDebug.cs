/*
 * Shows backend and device status on a UILabel on the same object, rebuilding the text every
 * frame. Start caches the label; Update joins clock, video ad, server settings, region and cached
 * device token lines, then prefixes them with the first failing state in order: not supported, not
 * available, not logged in, or else logged in with the user ID and auth type.
 */
using System;
using UnityEngine;

public class PTBackEndAuthDebug : MonoBehaviour
{
	private UILabel m_Label;

	// Use this for initialization
	void Start ()
	{
		m_Label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		string pollingText = "\nPTServerTime: " + PTServerTime.GetDeviceDateTime() + " (Local)" +
			"\nLocal Time: " + DateTime.Now.ToString() +
			"\nPTBackend Time: " + PTBackEnd.GetTime().GetCurrentSyncedUTCTime() + " (UTC)" +
			"\nVideoAds: " + PTAdvertising.GetVideoAdvertStateDebugString () +
			"\nServerSettings: " + PTServerSettings.GetInstance().GetDebugString();

		// This status line appears only in the not-supported case.
		string gameSparksStatus = " \nGameSparks Status: " + PTBackEnd.GetGameSparksActivationStatus().ToString();

		string notificationsStatusString = string.Empty;

		notificationsStatusString = "\nDevice APN Token Cached: " + PTNotifications.GetCachedDeviceToken();


		// Logs the user ID on every frame.
		Debug.Log("*** player id"+PTBackEnd.GetUserID ());

		string deviceString = "\nDevice Region: " + PTServerSettings.GetInstance ().GetRegion () + notificationsStatusString;
		
		if (!PTBackEnd.IsSupported())
		{
			m_Label.text = "PTBackEnd - GameSparks Not Supported" + gameSparksStatus + pollingText + deviceString;
		}
		else if (!PTBackEnd.IsAvailable())
		{
			m_Label.text = "PTBackEnd - GameSparks Not Available" + pollingText + deviceString;
		}
		else if (!PTBackEnd.IsLoggedIn())
		{
			m_Label.text = "PTBackEnd - Not Logged In" + pollingText + deviceString;
		}
		else
		{
			string authType = "(DEVICE AUTH)";
			// The auth tag comes from IsUsingFacebook; any other login shows as device auth.
			if (PTBackEnd.IsUsingFacebook() == true)
			{
				authType = "(FB AUTH)";
			}
			m_Label.text = "LOGGED IN, UID=" + PTBackEnd.GetUserID() + " " + authType + pollingText + deviceString;
		}
	}
}
