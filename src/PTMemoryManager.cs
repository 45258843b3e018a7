using System;
using System.Collections.Generic;
using UnityEngine;

public class PTMemoryManager : MonoBehaviour
{
	private static DateTime s_TimeLastWarningFlagged = DateTime.MinValue;

	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public void ReceivedMemoryWarning(string message)
	{
		PTLog.Log("RECEIVED LOW MEMORY WARNING: " + message + ": used = " + Profiler.GetTotalAllocatedMemory(), "MemoryManager", null);
		TimeSpan timeSpan = TimeSpan.FromMinutes(1.0);
		if (PTMemoryManager.s_TimeLastWarningFlagged + timeSpan < DateTime.Now)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			string value = "< 50 MB";
			if ((ulong)Profiler.GetTotalAllocatedMemory() > 52428800uL)
			{
				value = "50-100 MB";
			}
			if ((ulong)Profiler.GetTotalAllocatedMemory() > 104857600uL)
			{
				value = "100-150 MB";
			}
			if ((ulong)Profiler.GetTotalAllocatedMemory() > 157286400uL)
			{
				value = "150-200 MB";
			}
			if ((ulong)Profiler.GetTotalAllocatedMemory() > 209715200uL)
			{
				value = "> 200 MB";
			}
			dictionary.Add("MemoryUsed", value);
			dictionary.Add("DeviceMemoryMB", SystemInfo.systemMemorySize.ToString());
			PTAnalytics.LogEventWithParameters("S_LowMemory", dictionary);
			PTMemoryManager.s_TimeLastWarningFlagged = DateTime.Now;
		}
	}
}
