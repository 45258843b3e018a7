using UnityEngine;

/// <summary>
/// A front-end button. A click calls onClickFunctionName on onClickTarget when both are set; otherwise the button's
/// name goes to the current modal dialog (or screen) through UIScreenManager.ButtonPressed.
/// </summary>
public class UIScreenButton : UIButton
{
	public GameObject	onClickTarget			= null;
	public string		onClickFunctionName		= string.Empty;

	static bool			s_bLogEnabled			= true;

	void OnClick()
	{
		if (!isEnabled)
		{
			return;
		}
		if (onClickTarget != null && !string.IsNullOrEmpty(onClickFunctionName))
		{
			UIScreen screen = onClickTarget.GetComponent<UIScreen>();
			if (screen != null && !screen.CanProcessInput())
			{
				Log("Button '" + name + "' disabled due to screen state");
				return;
			}
			Log("Button '" + name + "' pressed. Calling " + onClickFunctionName + " on '" + onClickTarget.name + "'");
			onClickTarget.SendMessage(onClickFunctionName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			UIScreenManager.GetInstance().ButtonPressed(string.Empty, name);
		}
	}

	public static void Log(string strMessage)
	{
		if (s_bLogEnabled)
		{
			Debug.Log("UIScreenButton: " + strMessage);
		}
	}
}
