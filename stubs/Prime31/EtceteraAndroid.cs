// Stand-in for Prime31's Etcetera plugin for Android (EtceteraAndroid), written for this project: immersive mode,
// web view, e-mail composer, alerts and local notifications. Nothing is shown; what a run or test reads is recorded.
//
// Records (public static): s_aWebViewUrls, s_aEmails (to, body), s_aScheduledNotifications (the pending ones:
// cancelNotification removes by request code, cancelAllNotifications empties it), s_aCancelledNotifications (request codes).
// Immersive mode and alerts are not recorded (no answer comes back from an alert).
using System.Collections.Generic;

public static class EtceteraAndroid
{
	public class Email
	{
		public string m_sTo;
		public string m_sBody;
	}

	public class Notification
	{
		public long m_lSecondsFromNow;
		public string m_sTitle;
		public int m_iRequestCode;
	}

	public static List<string> s_aWebViewUrls = new List<string>();
	public static List<Email> s_aEmails = new List<Email>();
	public static List<Notification> s_aScheduledNotifications = new List<Notification>();
	public static List<int> s_aCancelledNotifications = new List<int>();

	public static void enableImmersiveMode(bool shouldEnable)
	{
	}

	public static void showWebView(string url)
	{
		s_aWebViewUrls.Add(url);
	}

	public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
	{
		s_aEmails.Add(new Email { m_sTo = toAddress, m_sBody = text });
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode = -1)
	{
		s_aScheduledNotifications.Add(new Notification { m_lSecondsFromNow = secondsFromNow, m_sTitle = title, m_iRequestCode = requestCode });
		return requestCode;
	}

	public static void cancelNotification(int requestCode)
	{
		s_aCancelledNotifications.Add(requestCode);
		s_aScheduledNotifications.RemoveAll(n => n.m_iRequestCode == requestCode);
	}

	public static void cancelAllNotifications()
	{
		s_aScheduledNotifications.Clear();
	}
}
