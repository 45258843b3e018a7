/*
 * Forwards a click to the HUD's pause handler unless a modal dialog is active.
 */
using UnityEngine;

public class PauseButtonPressed : MonoBehaviour {

    void OnClick()
    {
        if ( !UIScreenManager.GetInstance().IsModalDialogActive() )
        {
        	Gameplay.GetInstance().GetHUD().OnPausePressed();
		}
	}
 }
