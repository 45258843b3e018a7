/*
 * Logs an error, without stopping, when a condition is false.
 */
using UnityEngine;

public static class DebugUtil
{
	public static void Assert(bool bCondition, string strMessage)
	{
		if (!bCondition)
		{
			Debug.LogError("ASSERT: " + strMessage);
		}
	}
}
