/// <summary>
/// Modes passed when activating or exiting screens, such as modal dialogs or pop-ups.
/// </summary>
public enum EUIScreenActivate
{
	Normal,
	DoNotAddToBackStack,
	ActivateModalDialog,
	CloseModalDialog,
	ActivateAchievementPopUp,
	ExitUI,
}
