// Stand-in for the Google Play OBB downloader plugin (GooglePlayDownloader, global namespace), written for this project:
// the expansion-file downloader behind PTDownloadOBB.
// Controls: GooglePlayDownloader.s_strExpansionFilePath (external storage path; null = no external storage),
//   s_strMainOBBPath (path of the main OBB when present; null = missing), s_iFetchCount (FetchOBB calls recorded).
//   A run sets the first two with GUNFINGER_OBB_STORAGE and GUNFINGER_OBB_MAIN (unset: no storage, no OBB).
public static class GooglePlayDownloader
{
	public static string s_strExpansionFilePath = System.Environment.GetEnvironmentVariable("GUNFINGER_OBB_STORAGE");
	public static string s_strMainOBBPath = System.Environment.GetEnvironmentVariable("GUNFINGER_OBB_MAIN");
	public static int s_iFetchCount = 0;

	public static string GetExpansionFilePath()
	{
		return s_strExpansionFilePath;
	}

	public static string GetMainOBBPath(string strExpansionFilePath)
	{
		return strExpansionFilePath == null ? null : s_strMainOBBPath;
	}

	public static void FetchOBB()
	{
		UnityEngine.Debug.Log("GooglePlayDownloader: downloading the main expansion file");
		s_iFetchCount++;
	}
}
