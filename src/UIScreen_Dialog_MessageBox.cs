/*
 * A single modal message box with a title, a message and one of three button sets. ShowMessageBox
 * fills the labels, shows the matching button group, stores the callback and asks the screen
 * manager to open the "MessageBox" screen as a modal dialog. A button press records the result and
 * asks the manager to close the dialog, and Exit then passes the stored result to the callback.
 * Init must run first, because it sets the static instance that GetInstance returns.
 */
using UnityEngine;

public delegate void MessageBoxResultCallback( EMessageBoxResult eResult );

public class UIScreen_Dialog_MessageBox : UIScreen
{
	public GameObject	m_YesNoButtons;
	public GameObject	m_OKCancelButtons;
	public GameObject	m_OKOnlyButtons;
	
	public UILabel	m_Title;
	public UILabel	m_Content;

	private	MessageBoxResultCallback	m_ResultCallback	= null;
	private	EMessageBoxResult			m_eResult			= EMessageBoxResult.None;
	
	protected SoundManager.ESound m_eOKSound = SoundManager.ESound.UI_Navigate; 
	
	static UIScreen_Dialog_MessageBox	s_Instance	= null;
	
	public override void Init()
	{
		s_Instance = this;
	}
	
	public static UIScreen_Dialog_MessageBox GetInstance()
	{
		return s_Instance;
	}
	
	public void	ShowMessageBox( string	strTitle,
								string	strContent,
								EMessageBoxButtons	eButtons,
								MessageBoxResultCallback resultCallback,
								SoundManager.ESound eOKSound = SoundManager.ESound.UI_Navigate )
	{
		m_Title.text   = strTitle.ToUpper();
		m_Content.text = strContent;
		
		// Each group is shown only when it matches eButtons, so at most one group is active after
		// this call.
		NGUITools.SetActive( m_OKCancelButtons,	eButtons == EMessageBoxButtons.OkCancel	);		
		NGUITools.SetActive( m_YesNoButtons,	eButtons == EMessageBoxButtons.YesNo	);
		NGUITools.SetActive( m_OKOnlyButtons,	eButtons == EMessageBoxButtons.OkOnly	);		
		
		m_eResult = EMessageBoxResult.Waiting;
		m_ResultCallback = resultCallback;
		m_eOKSound = eOKSound;	
		
		UIScreenManager.GetInstance().ActivateScreen( "MessageBox", EUIScreenActivate.ActivateModalDialog );
	}
	
	public override void Enter()
	{
	}	
	
	public override void Exit()
	{
		// If the screen exits without a button press, the callback receives Waiting.
		if ( m_ResultCallback != null )
		{
			m_ResultCallback( m_eResult );
		}
        
        // Resetting to None keeps a stale result from reaching a later exit.
        m_eResult = EMessageBoxResult.None;
	}

    // Close Dialog	
	void CloseDialog( EMessageBoxResult	eResult	)
	{
		// Only positive answers play the stored OK sound; No and Cancel close silently.
		if ( eResult == EMessageBoxResult.OK || eResult == EMessageBoxResult.Yes )
		{
			SoundManager.Play( m_eOKSound );
		}
		
		// The result must be stored before the close request, because Exit reads m_eResult to call
		// the callback.
		m_eResult = eResult;
		UIScreenManager.GetInstance().ActivateScreen( string.Empty, EUIScreenActivate.CloseModalDialog );		
	}

    public void	YesButtonPressed()	
    { 
		CloseDialog( EMessageBoxResult.Yes		);
    }
    
    public void	NoButtonPressed()	
    { 
		CloseDialog( EMessageBoxResult.No		);
    }
    
    public void	OKButtonPressed()	
    {
		CloseDialog( EMessageBoxResult.OK		);
    }
    
    public void	CancelButtonPressed()	
    { 
		CloseDialog( EMessageBoxResult.Cancel	);
    }

	public override void ButtonPressed( string	strButtonName )
	{
		// The hardware back key picks the negative answer for the visible group: Cancel, No, or OK
		// for the single-button box.
		if ( strButtonName == "HWBack" )
		{
			if ( NGUITools.GetActive( m_OKCancelButtons ) )
			{
                CloseDialog(EMessageBoxResult.Cancel);
			}
			if ( NGUITools.GetActive( m_YesNoButtons ) )
			{
                CloseDialog(EMessageBoxResult.No);
			}
            if ( NGUITools.GetActive( m_OKOnlyButtons ) )
            {
                CloseDialog(EMessageBoxResult.OK);
            }
		}
	}	
}
