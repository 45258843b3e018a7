/*
 * Logs every low-memory warning along with the memory currently allocated. At most once per minute
 * it also sends an analytics event that puts allocated memory into 50 MB bands and includes the
 * device's memory size. The timestamp is static, so all instances share the one-minute throttle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PTMemoryManager : MonoBehaviour
{
	private static DateTime s_TimeLastWarningFlagged = DateTime.MinValue;

	private void Start()
	{
		// Keeps this component alive across scene loads so memory warnings still reach it after a
		// level change.
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public void ReceivedMemoryWarning(string message)
	{
		PTLog.Log("RECEIVED LOW MEMORY WARNING: " + message + ": used = " + Profiler.GetTotalAllocatedMemory(), "MemoryManager");
		// The timestamp starts at DateTime.MinValue, so the first warning always reports; later
		// warnings within a minute of the last report are only logged.
		if (PTMemoryManager.s_TimeLastWarningFlagged + TimeSpan.FromMinutes(1.0) < DateTime.Now)
		{
			Dictionary<string, string> dictParameters = new Dictionary<string, string>();
			string strMemoryUsed = "< 50 MB";
			// Thresholds are in bytes (50 × 1024 × 1024 = 52428800). The checks run in ascending
			// order, so the last one exceeded wins; for example, 120 MB passes the first two and
			// gives "100-150 MB".
			if (Profiler.GetTotalAllocatedMemory() > 52428800uL)
			{
				strMemoryUsed = "50-100 MB";
			}
			if (Profiler.GetTotalAllocatedMemory() > 104857600uL)
			{
				strMemoryUsed = "100-150 MB";
			}
			if (Profiler.GetTotalAllocatedMemory() > 157286400uL)
			{
				strMemoryUsed = "150-200 MB";
			}
			if (Profiler.GetTotalAllocatedMemory() > 209715200uL)
			{
				strMemoryUsed = "> 200 MB";
			}
			dictParameters.Add("MemoryUsed", strMemoryUsed);
			dictParameters.Add("DeviceMemoryMB", SystemInfo.systemMemorySize.ToString());
			PTAnalytics.LogEventWithParameters("S_LowMemory", dictParameters);
			PTMemoryManager.s_TimeLastWarningFlagged = DateTime.Now;
		}
	}
}
