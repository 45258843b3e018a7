using UnityEngine;

/// <summary>
/// The pop-up (screen "Dialog_Achievement", activated as the achievement pop-up) that shows an unlocked
/// achievement or a friend's beaten score for a few seconds, then closes by itself.
/// </summary>
public class Dialog_Achievement : UIScreen
{
	public enum Style
	{
		Achievement,
		FriendScoreBeat,
	}

	public UILabel		m_Title;
	public UILabel		m_Message;
	public UITexture	m_Avatar;

	float				m_fOnScreenDuration	= 3.0f;
	float				m_fOnScreenTimer	= 0.0f;

	static Dialog_Achievement s_Instance = null;

	public override void Init()
	{
		s_Instance = this;
	}

	public static Dialog_Achievement GetInstance()
	{
		return s_Instance;
	}

	public void Setup(string strTitle, string strMessage, Style eStyle, float fSecondsActive, Texture texture)
	{
		m_Title.text = strTitle;
		m_Message.text = strMessage;
		m_fOnScreenDuration = fSecondsActive;
		if (m_Avatar != null)
		{
			m_Avatar.mainTexture = texture;
			NGUITools.SetActive(m_Avatar.gameObject, eStyle == Style.FriendScoreBeat && texture != null);
		}
	}

	public override void Enter()
	{
		m_fOnScreenTimer = m_fOnScreenDuration;
	}

	public override void Process(float fTimeStep)
	{
		if (m_eState == EUIScreenState.Active)
		{
			m_fOnScreenTimer -= fTimeStep;
			if (m_fOnScreenTimer <= 0.0f)
			{
				InternalBeginExit(EUIScreenActivate.ActivateAchievementPopUp, m_ScreenManager.GetNextScreen());
			}
		}
	}
}
