/*
 * Shows a quoted line of speech with a character face by giving a fresh copy of the face material
 * the given texture, playing the tweeners forward and activating the object. Hide either
 * deactivates at once or plays the tweeners backward. Update later deactivates the object once no
 * tweener is still enabled.
 */
using UnityEngine;

public class HUDMiniDialogPopup : MonoBehaviour 
{ 
	// components
	public UILabel				m_Text;
	public UISprite				m_SpeechBubble;
	public UITexture			m_FaceTexture;
	public GameObject			m_Tweeners;

	// state
	protected bool				m_bVisible;

	// tween state
	protected UITweener[]		m_aTweeners;

	// the face material copy made by the last Show
	protected Material			m_FaceMaterial;

	public void Update()
	{
		if (!m_bVisible)
		{
			if (!IsTweening())
			{
				NGUITools.SetActive(this.gameObject, false);
				
				// clear the material
				m_FaceTexture.material.mainTexture = null;
			}
		}
	}

	public void Show(string strText, Texture texCharFace)
	{
		m_Text.text = string.Format("\"{0}\"", strText);

		Material mat = new Material(m_FaceTexture.material);
		mat.mainTexture = texCharFace;
		// Destroying the previous copy keeps at most one material made by Show alive.
		Destroy(m_FaceMaterial);
		m_FaceTexture.material = m_FaceMaterial = mat;

		m_bVisible = true;
		Tween(true);
		NGUITools.SetActive(this.gameObject, true);
	}

	public void Hide(bool bInstant)
	{
		m_bVisible = false;

		if (bInstant)
		{
			NGUITools.SetActive(this.gameObject, false);
		}
		else
		{
			Tween(false);
		}

	}

	private bool IsTweening()
	{
		for (int i = 0; i < m_aTweeners.Length; i++)
		{
			if (m_aTweeners[i].enabled == true) 
			{
				return true;
			}
		}
		
		return false;
	}

	private void Tween(bool bForwards)
	{
		if (m_aTweeners == null)
		{
			// The tweeners are looked up on the first Tween call and cached for later calls.
			m_aTweeners = m_Tweeners.GetComponents<UITweener>();
		}

		for (int i = 0; i < m_aTweeners.Length; i++)
		{
			m_aTweeners[i].Play(bForwards);
			if (bForwards)
				m_aTweeners[i].Reset();
		}
	}

	public bool IsActive()
	{
		return this.gameObject.activeInHierarchy;
	}
}
