// Android expansion file (OBB) check and download, over the Google Play downloader plugin.
public class PTDownloadOBB
{
	public static bool ExternalStorageAvailable()
	{
		return GooglePlayDownloader.GetExpansionFilePath() != null;
	}

	public static bool ShouldTriggerDownload()
	{
		return GooglePlayDownloader.GetMainOBBPath(GooglePlayDownloader.GetExpansionFilePath()) == null;
	}

	public static void DownloadOBB()
	{
		GooglePlayDownloader.FetchOBB();
	}
}
