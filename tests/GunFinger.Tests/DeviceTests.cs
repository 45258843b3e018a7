/*
 * Tests of device features: push registration and local reminders on pause, low-memory analytics,
 * and the expansion-file boot. Handlers that must be in place during boot go through
 * Online.Start's callback or are set after TestGame.Reset, before the scene boots.
 */
using System;
using System.Linq;
using System.Reflection;
using GameSparks;
using UnityEngine;
using Xunit;

public class DeviceTests
{
	[Fact]
	public void J30_Notifications_PushTokenToBackEndAndRemindersOnPause()
	{
		// Registration replies while the game boots, and the token is sent to the back end in
		// PushRegistration.
		Online.Start("{}", () => GoogleCloudMessaging.s_RegisterHandler = strSender => GoogleCloudMessagingManager.RaiseRegistrationSucceeded("tok1"));
		GameSparksSentEvent push = GameSparksApi.s_aSent.Single(e => e.m_strEventKey == "PushRegistration");
		Assert.Equal("tok1", push.m_dictParams["pushId"]);
		Assert.Equal("tok1", PTNotifications.GetCachedDeviceToken());

		GameDataStore store = GameData.GetInstance().GetStoreData();
		// Buying the upgrade starts a delivery, which gets its own reminder when the game pauses.
		Assert.True(store.PurchaseItem(store.GetWeapon("ShotgunTier1").GetUpgrade("Body"), ECurrencyType.Cash));
		Host.Pause(true);
		// Sorted, so each reminder can be checked by position.
		long[] aSeconds = EtceteraAndroid.s_aScheduledNotifications.Select(n => n.m_lSecondsFromNow).OrderBy(l => l).ToArray();
		// The upgrade's delivery (20 min); Deal_1 (unlocked on the main menu, 24 h): reminders 4 h and 1 h before it ends; then the comeback reminders.
		Assert.Equal(5, aSeconds.Length);
		// Each range allows for a few seconds passing between scheduling and the check.
		Assert.InRange(aSeconds[0], 20 * 60 - 10, 20 * 60);
		Assert.InRange(aSeconds[1], 20 * 3600 - 60, 20 * 3600);
		Assert.InRange(aSeconds[2], 23 * 3600 - 60, 23 * 3600);
		Assert.InRange(aSeconds[3], 2 * 86400 - 5, 2 * 86400);
		Assert.InRange(aSeconds[4], 7 * 86400 - 5, 7 * 86400);
		Assert.Equal(Text.Get("STR_NOTIFICATION_AN_48HRS_T"), EtceteraAndroid.s_aScheduledNotifications.First(n => n.m_lSecondsFromNow == aSeconds[3]).m_sTitle);

		Host.Pause(false);
		Host.Pause(true);
		// Resuming and pausing again leaves 5 reminders, not 10.
		Assert.Equal(5, EtceteraAndroid.s_aScheduledNotifications.Count);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void Notifications_FailedPushRegistration_NothingSent()
	{
		Online.Start("{}", () => GoogleCloudMessaging.s_RegisterHandler = strSender => GoogleCloudMessagingManager.RaiseRegistrationFailed("SERVICE_NOT_AVAILABLE"));
		Assert.Equal("YOUR_GCM_PROJECT_NUMBER", GoogleCloudMessaging.s_aRegisteredSenderIds.Single());
		Assert.True(PTBackEnd.IsLoggedIn());
		Assert.DoesNotContain("PushRegistration", Online.Sent());
		// A failed registration leaves the cached token empty.
		Assert.Equal(string.Empty, PTNotifications.GetCachedDeviceToken());
	}

	static PTMemoryManager MemoryManager()
	{
		return GameObject.Find("PTMemoryManager").GetComponent<PTMemoryManager>();
	}

	[Fact]
	public void J34_LowMemoryWarning_AnalyticsAtMostOnceAMinute()
	{
		TestGame.Start();
		Action warn = () => MemoryManager().SendMessage("ReceivedMemoryWarning", "low");
		// Two warnings in quick succession log a single analytics line.
		string strWarning = Assert.Single(TestGame.Logged(() => { warn(); warn(); }), l => l.StartsWith("Analytics: S_LowMemory "));
		Assert.Matches(" MemoryUsed=.* MB DeviceMemoryMB=" + SystemInfo.systemMemorySize + "$", strWarning);

		// A minute goes by.
		FieldInfo last = typeof(PTMemoryManager).GetField("s_TimeLastWarningFlagged", BindingFlags.Static | BindingFlags.NonPublic);
		// The private timestamp is moved 1.1 minutes back, so the next warning counts as coming
		// more than a minute later.
		last.SetValue(null, DateTime.Now.AddMinutes(-1.1));
		Assert.Single(TestGame.Logged(warn), l => l.StartsWith("Analytics: S_LowMemory "));
		Assert.Empty(Host.s_aExceptions);
	}

	// The app's first scene on a new install, with the downloader's storage and expansion file as given.
	static void BootOBB(string strStorage, string strOBB)
	{
		TestGame.Start();
		// The downloader paths are set after the reset and before Boot, so the boot reads them.
		TestGame.Reset();
		(GooglePlayDownloader.s_strExpansionFilePath, GooglePlayDownloader.s_strMainOBBPath) = (strStorage, strOBB);
		FrontEndScene.Boot();
		TestGame.Frames(5);
	}

	[Fact]
	public void J35_OBBBoot_MissingExpansionDownloadedThenRestart()
	{
		// Storage without an expansion file asks the player to download.
		BootOBB("/sdcard/Android/obb", null);
		Assert.Contains("Boot: PromptOBBScreen\nButtons: DownloadButton", TestGame.Shown());
		Assert.Equal(0, GooglePlayDownloader.s_iFetchCount);

		Assert.Null(FrontEndScene.Tap("DownloadButton"));
		TestGame.Frames(3);
		Assert.Equal(1, GooglePlayDownloader.s_iFetchCount);
		Assert.Contains("Boot: LoadingOBBScreen\n", TestGame.Shown());
		// Forty frames let the download finish, and the game then asks for a restart.
		TestGame.Frames(40);
		Assert.Contains("Boot: PromptRestartScreen\nButtons: RestartButton", TestGame.Shown());
		Assert.False(Host.s_bQuit);

		TestGame.Tap("RestartButton");
		// Restart quits the app and leaves no screen.
		Assert.True(Host.s_bQuit);
		Assert.Null(TestGame.Screen());
		Assert.Empty(Host.s_aExceptions);
	}

	/// <summary>
	/// With no storage, or with the expansion file already present, boot goes straight to BootScene
	/// without fetching.
	/// </summary>
	[Theory]
	[InlineData(null, null)]
	[InlineData("/sdcard/Android/obb", "/sdcard/Android/obb/main.1.com.gunfinger.obb")]
	public void OBBBoot_NoStorageOrExpansionPresent_GoesStraightToBoot(string strStorage, string strOBB)
	{
		BootOBB(strStorage, strOBB);
		Assert.Equal("BootScene", Host.s_sLoadedLevel);
		Assert.Equal("MainMenu", TestGame.Screen());
		Assert.Equal(0, GooglePlayDownloader.s_iFetchCount);
	}
}
