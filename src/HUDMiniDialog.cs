/*
 * Holds the settings for one mini dialog: its text, character image, duration, start delay and
 * screen position. bActive and dlg are left for callers to set.
 */
using UnityEngine;

public class HUDMiniDialog
{
	public bool bActive;

	public string strText;
	public Texture charTex;
	public float fDuration;
	public float fDelay;
	public EMiniDialogPosition ePos;

	public HUDMiniDialogPopup dlg;

	//----------------------------------------------------------------------
	public HUDMiniDialog(string text, Texture charTexture, float duration, float delay, EMiniDialogPosition pos)
	{
		strText = text;
		charTex = charTexture;
		fDuration = duration;
		fDelay = delay;
		ePos = pos;

	}

}
