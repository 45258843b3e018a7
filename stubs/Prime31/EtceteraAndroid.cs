// Stand-in for Prime31's Etcetera plugin for Android (EtceteraAndroid), written for this project: immersive mode,
// web view, e-mail composer, alerts and local notifications. Nothing is shown; every call is recorded.
//
// Run/test controls (public static): s_bImmersiveMode, s_aWebViewUrls, s_aEmails, s_aAlerts (no answer comes back),
// s_aScheduledNotifications (the pending ones: cancelNotification removes by request code, cancelAllNotifications
// empties it), s_aCancelledNotifications (request codes), s_iCancelAllCount. Reset() clears all (and
// EtceteraAndroidManager's subscribers).
using System.Collections.Generic;

public static class EtceteraAndroid
{
	public class Email
	{
		public string m_sTo;
		public string m_sSubject;
		public string m_sBody;
		public bool m_bIsHTML;
	}

	public class Alert
	{
		public string m_sTitle;
		public string m_sMessage;
		public string m_sPositiveButton;
		public string m_sNegativeButton;
	}

	public class Notification
	{
		public long m_lSecondsFromNow;
		public string m_sTitle;
		public string m_sSubtitle;
		public string m_sTickerText;
		public string m_sExtraData;
		public int m_iRequestCode;
	}

	public static bool s_bImmersiveMode;
	public static List<string> s_aWebViewUrls = new List<string>();
	public static List<Email> s_aEmails = new List<Email>();
	public static List<Alert> s_aAlerts = new List<Alert>();
	public static List<Notification> s_aScheduledNotifications = new List<Notification>();
	public static List<int> s_aCancelledNotifications = new List<int>();
	public static int s_iCancelAllCount;

	public static void Reset()
	{
		s_bImmersiveMode = false;
		s_aWebViewUrls.Clear();
		s_aEmails.Clear();
		s_aAlerts.Clear();
		s_aScheduledNotifications.Clear();
		s_aCancelledNotifications.Clear();
		s_iCancelAllCount = 0;
		EtceteraAndroidManager.Reset();
	}

	public static void enableImmersiveMode(bool shouldEnable)
	{
		s_bImmersiveMode = shouldEnable;
	}

	public static void showWebView(string url)
	{
		s_aWebViewUrls.Add(url);
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		s_aEmails.Add(new Email { m_sTo = toAddress, m_sSubject = subject, m_sBody = text, m_bIsHTML = isHTML });
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		s_aAlerts.Add(new Alert { m_sTitle = title, m_sMessage = message, m_sPositiveButton = positiveButton, m_sNegativeButton = negativeButton });
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode = -1)
	{
		s_aScheduledNotifications.Add(new Notification { m_lSecondsFromNow = secondsFromNow, m_sTitle = title, m_sSubtitle = subtitle, m_sTickerText = tickerText, m_sExtraData = extraData, m_iRequestCode = requestCode });
		return requestCode;
	}

	public static void cancelNotification(int requestCode)
	{
		s_aCancelledNotifications.Add(requestCode);
		s_aScheduledNotifications.RemoveAll(n => n.m_iRequestCode == requestCode);
	}

	public static void cancelAllNotifications()
	{
		s_iCancelAllCount++;
		s_aScheduledNotifications.Clear();
	}
}
