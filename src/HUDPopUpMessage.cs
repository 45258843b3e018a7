/// <summary>
/// A pop-up message with an ID and a countdown timer. Update merges a new message with the same ID
/// into this one while the timer is still above the fade-out time. It then returns true.
/// </summary>
public class HUDPopUpMessage
{
	public const float c_fDuration = 1.5f;
	public string strMessage;
	public string strMessageID;
	public bool bActive;
	public float fTimer = HUDPopUpMessage.c_fDuration;

	//---------------------------------------------------------------------------------------
	public HUDPopUpMessage(string strMsg, string strMsgID) 
	{
		strMessage = strMsg;
		strMessageID = strMsgID;
	}

	//---------------------------------------------------------------------------------------
	public bool Update(string strMsg, string strMsgID) 
	{
		bool ret = false;

		if (strMsgID == strMessageID && fTimer > HUDPopUpMessages.c_fPopUpFadeOutTime) 
		{
			strMessage = strMsg;
			// Rewinds the timer to 1.5 s less the fade-in time rather than to the full duration.
			fTimer = HUDPopUpMessage.c_fDuration - HUDPopUpMessages.c_fPopUpFadeInTime;

			ret = true;
		}

		return ret;
	}
}
