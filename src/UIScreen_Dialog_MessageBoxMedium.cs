using UnityEngine;

/// <summary>
/// Modal message box (screen "Dialog_MessageBoxMedium"): a title, a message and OK/Cancel buttons, each shown on
/// request and each with a callback that runs once the dialog has closed. Callers Setup() it, then activate it
/// as a modal dialog.
/// </summary>
public class UIScreen_Dialog_MessageBoxMedium : UIScreen
{
	public UILabel		m_Title;
	public UILabel		m_Content;
	public GameObject	m_OkButton;
	public GameObject	m_CancelButton;

	protected SimpleCallback	m_OkCallback		= null;
	protected SimpleCallback	m_CancelCallback	= null;
	protected SoundManager.ESound	m_eOkSound		= SoundManager.ESound.UI_Navigate;
	protected EMessageBoxResult	m_eResult			= EMessageBoxResult.None;

	static UIScreen_Dialog_MessageBoxMedium s_Instance = null;

	public override void Init()
	{
		s_Instance = this;
	}

	public static UIScreen_Dialog_MessageBoxMedium GetInstance()
	{
		return s_Instance;
	}

	public void Setup(string strTitle, string strContent, bool bShowOk, bool bShowCancel, SimpleCallback okCallback, SimpleCallback cancelCallback)
	{
		m_Title.text = strTitle;
		m_Content.text = strContent;
		m_OkCallback = okCallback;
		m_CancelCallback = cancelCallback;
		m_eOkSound = SoundManager.ESound.UI_Navigate;
		NGUITools.SetActive(m_OkButton, bShowOk);
		NGUITools.SetActive(m_CancelButton, bShowCancel);
		m_eResult = EMessageBoxResult.Waiting;
	}

	// bSpendGold: the OK button confirms spending gold (plays the spend sound).
	public void SetOkButton(bool bShow, SimpleCallback okCallback, bool bSpendGold)
	{
		NGUITools.SetActive(m_OkButton, bShow);
		m_OkCallback = okCallback;
		m_eOkSound = bSpendGold ? SoundManager.ESound.UI_SpendGold : SoundManager.ESound.UI_Navigate;
	}

	public override void Exit()
	{
		EMessageBoxResult eResult = m_eResult;
		m_eResult = EMessageBoxResult.None;
		if (eResult == EMessageBoxResult.OK && m_OkCallback != null)
		{
			m_OkCallback();
		}
		else if (eResult == EMessageBoxResult.Cancel && m_CancelCallback != null)
		{
			m_CancelCallback();
		}
	}

	void CloseDialog(EMessageBoxResult eResult)
	{
		if (eResult == EMessageBoxResult.OK)
		{
			SoundManager.Play(m_eOkSound);
		}
		m_eResult = eResult;
		UIScreenManager.GetInstance().ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);
	}

	public void OKButtonPressed()
	{
		CloseDialog(EMessageBoxResult.OK);
	}

	public void CancelButtonPressed()
	{
		CloseDialog(EMessageBoxResult.Cancel);
	}

	public override void ButtonPressed(string strButton)
	{
		if (strButton == "OK")
		{
			OKButtonPressed();
		}
		else if (strButton == "Cancel")
		{
			CancelButtonPressed();
		}
		else if (strButton == "HWBack")
		{
			CloseDialog(NGUITools.GetActive(m_CancelButton) ? EMessageBoxResult.Cancel : EMessageBoxResult.OK);
		}
	}
}
