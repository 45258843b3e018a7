/*
 * Counts Wi-Fi or carrier-data reachability as connected; only NotReachable counts as offline.
 */
using UnityEngine;

public class PTInternet
{
	public static bool IsConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
