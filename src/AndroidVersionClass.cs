/// <summary>
/// The app's Android version name (versionName in the manifest), shown on the options screen.
/// </summary>
public static class AndroidVersionClass
{
	public static string AndroidAppVersion = "1.0.0";
}
