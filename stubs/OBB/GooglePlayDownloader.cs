// Stand-in for the Google Play OBB downloader plugin (GooglePlayDownloader, global namespace), written for this project:
// the expansion-file downloader behind PTDownloadOBB.
// Controls: GooglePlayDownloader.s_strExpansionFilePath (external storage path; null = no external storage),
//   s_strMainOBBPath (path of the main OBB when present; null = missing), s_iFetchCount (FetchOBB calls recorded); Reset().
public static class GooglePlayDownloader
{
	public static string s_strExpansionFilePath = null;
	public static string s_strMainOBBPath = null;
	public static int s_iFetchCount = 0;

	public static void Reset()
	{
		s_strExpansionFilePath = null;
		s_strMainOBBPath = null;
		s_iFetchCount = 0;
	}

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
		s_iFetchCount++;
	}
}
