/*
 * Forwards a click on this object to the screen manager, tagged with the screen and button names
 * set on it.
 */
using UnityEngine;

public class UIButtonPressedNotifier : MonoBehaviour
{
	public string		m_UIScreenName = "Unnamed Screen";
	public string		m_ButtonName = "Unnamed Button";

	void OnClick()
	{
		DebugUtil.Assert(UIScreenManager.GetInstance() != null, "No UIScreenManager found!");
		UIScreenManager.GetInstance().ButtonPressed(m_UIScreenName, m_ButtonName);
	}

}
