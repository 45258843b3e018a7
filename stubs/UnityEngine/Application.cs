// Stand-in for Unity's Application (UnityEngine), written for this project: platform Android; LoadLevel and Quit
// are recorded in Host (s_sLoadedLevel, s_bQuit; the host carries out s_sLevelToLoad); OpenURL opens nothing; internetReachability is settable by a test;
// CanStreamedLevelBeLoaded answers from Host.s_aLevels (null: every level is in the build).
// persistentDataPath: Host.SetDataPath, else env GUNFINGER_DATA_PATH, else ~/.gunfinger.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string s_sDataPath;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string bundleIdentifier = "com.gunfinger";

		public static string persistentDataPath
		{
			get
			{
				if (s_sDataPath == null)
				{
					s_sDataPath = Environment.GetEnvironmentVariable("GUNFINGER_DATA_PATH");
					if (string.IsNullOrEmpty(s_sDataPath)) s_sDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".gunfinger");
				}
				Directory.CreateDirectory(s_sDataPath);
				return s_sDataPath;
			}
		}

		public static void LoadLevel(string sLevel) { Host.s_sLoadedLevel = Host.s_sLevelToLoad = sLevel; }
		public static bool CanStreamedLevelBeLoaded(string sLevel) { return Host.s_aLevels == null || Host.s_aLevels.Contains(sLevel); }
		public static void Quit() { Host.s_bQuit = true; }
		public static void OpenURL(string sUrl) { }

		internal static void Reset()
		{
			platform = RuntimePlatform.Android;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			systemLanguage = SystemLanguage.English;
		}
	}
}
