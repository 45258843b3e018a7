// The dev menu's shop screen (debug builds).
public class UIScreen_DevShop : UIScreen
{
	public override void ButtonPressed(string strButton)
	{
		if (strButton == "Back" || strButton == "HWBack")
		{
			m_ScreenManager.Back();
		}
	}
}
