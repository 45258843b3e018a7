using UnityEngine;

// Tells the player when the server settings name a newer version than this one, and offers the store page.
public class NewVersionAvailableDialog
{
	private const string c_strStoreURL = "market://details?id=";

	public static void NewVersionDialogCreation()
	{
		if (PTServerSettings.GetInstance().IsUpdateAvailable())
		{
			UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup(Text.Get("STR_NEWVERSION_TITLE"), Text.Get("STR_NEWVERSION_BODY"), true, true, OpenStorePage, null);
			UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
		}
	}

	private static void OpenStorePage()
	{
		Application.OpenURL(c_strStoreURL + Application.bundleIdentifier);
	}
}
