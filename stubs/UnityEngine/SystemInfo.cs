// Stand-in for Unity's SystemInfo (UnityEngine), written for this project: describes the machine the stand-in runs
// on; deviceUniqueIdentifier is made once and kept in device_id.txt under Application.persistentDataPath.
// Test control: s_iSystemMemoryMB, when not 0, is the memory the device reports (Host.Reset sets it back to 0).
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "GunFinger host"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int s_iSystemMemoryMB;
		public static int systemMemorySize { get { return s_iSystemMemoryMB != 0 ? s_iSystemMemoryMB : (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string deviceUniqueIdentifier
		{
			get
			{
				string sFile = Path.Combine(Application.persistentDataPath, "device_id.txt");
				if (!File.Exists(sFile)) File.WriteAllText(sFile, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(sFile).Trim();
			}
		}
	}
}
