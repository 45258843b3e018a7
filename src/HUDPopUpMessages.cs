using UnityEngine;
using System.Collections.Generic;

public class HUDPopUpMessages
{
	private HUD m_HUD;

	private GameObject m_PopUpMessageRoot;
	private UIPanel m_PopUpMessagePanel;
	private GameObject m_PopUpMessageTransform;
	private UILabel m_PopUpMessageLabel;
	private UISprite m_PopUpMessageFrame;

	public const float c_fPopUpFadeOutTime = 0.15f;
	public const float c_fPopUpFadeInTime = 0.2f;
	
	private List<HUDPopUpMessage> m_PopUpMessages = new List<HUDPopUpMessage>();

	public HUDPopUpMessages(HUD hud)
	{
		m_HUD = hud;

		GameObject hudRoot = m_HUD.Get3DRoot();
		m_PopUpMessageRoot = SceneUtil.FindChildGameObject(hudRoot, "HUD_PopUpMessage", true);
		m_PopUpMessageTransform = SceneUtil.FindChildGameObject(m_PopUpMessageRoot, "HUD_Panel_PopUpMessage", true);
		m_PopUpMessagePanel = m_PopUpMessageTransform.GetComponent<UIPanel>();
		m_PopUpMessageLabel = SceneUtil.FindChildGameObject(m_PopUpMessageRoot, "Label_PopUpMessage", true).GetComponent<UILabel>();
		m_PopUpMessageFrame = SceneUtil.FindChildGameObject(m_PopUpMessageRoot, "PopUpMessageFrame", true).GetComponent<UISprite>();

		// hide at first
		m_PopUpMessageRoot.SetActive( false );
	}

	//---------------------------------------------------------------------------------------
	public void ShowMessage(string strMessage, string strMsgID = null)
	{
		bool bFoundMatchingMessage = false;

		// if we have a matching ID, update that message
		if (m_PopUpMessages.Count > 0 && strMsgID != null)
		{
			// Only the message at the head of the queue is checked for a matching ID. A match
			// further back is not updated, and the text is queued again as a new message.
			bFoundMatchingMessage = m_PopUpMessages[0].Update(strMessage, strMsgID);
		}

		// else, add the message as normal
		if (!bFoundMatchingMessage)
		{
			m_PopUpMessages.Add(new HUDPopUpMessage(strMessage, strMsgID));
		}
	}

	//---------------------------------------------------------------------------------------
	public void Update (float fTimeStep)
	{
		// if at least one message is queued
		if (m_PopUpMessages.Count > 0) {
			// get current message
			HUDPopUpMessage currentMessage = m_PopUpMessages[0];

			// The margin is added after dividing by the frame's scale, so it is in the frame's
			// local units. For example, a printed width of 200 at scale 2 gives 100 + 40 = 140.
			float margin = 40.0f;

			if (currentMessage.bActive == false) 
			{
				// we're just starting
				currentMessage.bActive = true;

				// set the text to this message so that the real size will be calculated
				m_PopUpMessageLabel.text = currentMessage.strMessage;
	
				// start it!
				m_PopUpMessageRoot.SetActive(true);

				// update the frame size once we know the printed width
				m_PopUpMessageFrame.width = (int)(m_PopUpMessageLabel.printedSize.x / m_PopUpMessageFrame.transform.localScale.x + margin);
			}
			else if(m_PopUpMessageLabel.text != currentMessage.strMessage) 
			{
				// it's an update to an existing message, so we just need to reset the text and update the frame size
				
				m_PopUpMessageLabel.text = currentMessage.strMessage;

				// update the frame size once we know the printed width
				m_PopUpMessageFrame.width = (int)(m_PopUpMessageLabel.printedSize.x / m_PopUpMessageFrame.transform.localScale.x + margin);
			}

			// update current message timeout
			currentMessage.fTimer -= fTimeStep;
			// After removal, the next queued message still has bActive false, so it starts on the
			// following Update.
			if (currentMessage.fTimer < 0)
			{
				// remove from queue
				m_PopUpMessages.RemoveAt(0);

				// hide frame
				m_PopUpMessageRoot.SetActive(false);
			}
			else
			{
				// animate it!

		        float scale = 1.0f;
				float alpha = 1.0f;

				// during fade out, lerp to smaller
		        if (currentMessage.fTimer < c_fPopUpFadeOutTime)
		        {
					// Over the last 0.15 the fade goes from 1 to 0. For example, a timer of 0.075
					// gives alpha 0.5 and scale 0.75.
					float fade = currentMessage.fTimer / c_fPopUpFadeOutTime;
					alpha = fade;
					scale = MathUtil.Lerp(0.5f, 1.0f, fade);
		        }
					// pop in with a bounce
		        if (currentMessage.fTimer > HUDPopUpMessage.c_fDuration - c_fPopUpFadeInTime)
				{
					// Fade-in runs from 0 to 1 over the first 0.2 of the duration. It is applied
					// after fade-out, so it wins if a short timer puts a message in both windows.
					float fade = (HUDPopUpMessage.c_fDuration - currentMessage.fTimer) / c_fPopUpFadeInTime;
					alpha = fade;
					scale = MathUtil.BounceIn(fade);
				}

				// apply
				m_PopUpMessagePanel.alpha = alpha;
				m_PopUpMessageTransform.transform.localScale = new Vector3( scale, scale, 1.0f);
			}

		}

	}
}
