/// <summary>
/// The larger message box (screen "Dialog_MessageBoxLarge"), for long texts; it works as the medium one.
/// </summary>
public class UIScreen_Dialog_MessageBoxLarge : UIScreen_Dialog_MessageBoxMedium
{
	static UIScreen_Dialog_MessageBoxLarge s_Instance = null;

	public override void Init()
	{
		s_Instance = this;
	}

	public static new UIScreen_Dialog_MessageBoxLarge GetInstance()
	{
		return s_Instance;
	}
}
