// Stand-in for Unity's Debug (UnityEngine), written for this project: logs to the console (Host.s_bQuietLog mutes
// plain Log lines; errors always go to stderr).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object o) { if (!Host.s_bQuietLog) Console.WriteLine(o); }
		public static void LogError(object o) { Console.Error.WriteLine("Error: " + o); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
	}
}
