/*
 * Shows a multi-page dialog snippet as an interstitial screen and sends the player onward when it
 * is dismissed. Setup binds a snippet, copies the face and picture materials on first use, checks
 * for the Facebook action, shows page 0, replays the tweeners, then marks the snippet dismissed
 * and saves game data. ShowPage fills one of three layout panels and picks one of three button
 * sets. ContinueButtonPressed either advances a page or, on the last page, posts analytics and
 * activates the next screen. Setup must run before any other page call, since they all read
 * m_Snippet.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScreen_Interstitial : UIScreen {

	public GameObject m_Panel_StoryL;
	public GameObject m_Panel_StoryR;
	public GameObject m_Panel_Feature;
	public UILabel m_StoryCharLeft_BodyText;
	public UITexture m_StoryCharLeft_Face;
	public UILabel m_StoryCharRight_BodyText;
	public UITexture m_StoryCharRight_Face;
	public UILabel m_Feature_Title;
	public UILabel m_Feature_BodyText;
	public UITexture m_Feature_Face;
	public UITexture m_Feature_BigPic;
	public GameObject m_ButtonSet_ContinueOnly;
	public GameObject m_ButtonSet_ContinueAndAction;
	public GameObject m_ButtonSet_Facebook;
	public UILabel m_ActionButtonText;
	public UILabel m_PageNumber;
	public UILabel m_PageNumber2;

	GameDataDialogSnippet m_Snippet;
	int m_iCurrentPage;

	bool m_bFacebook;
	/// <summary>
	/// Set on the first Setup only, so the inspector's shared materials are copied once; after that
	/// each ShowPage replaces its own copy.
	/// </summary>
	bool m_bUniqueMaterials;

	/// <summary>
	/// Reset in Enter, grown by RealTime.deltaTime in Process, and reported by PostAnalytics.
	/// </summary>
	float m_fTimeVisible;

	public static bool s_bInterstitialActive;


	static UIScreen_Interstitial s_Instance = null; // singleton
	public override void Init() { s_Instance = this; }
	public static UIScreen_Interstitial GetInstance() { return s_Instance; }


	// Use this for initialization
	public void Setup(GameDataDialogSnippet snippet) {
		s_bInterstitialActive = true;

		// make these unique so different snippets can be individually tweened (once: the pages replace their own copies)
		m_Snippet = snippet;
		if (!m_bUniqueMaterials) {
			m_bUniqueMaterials = true;
			m_StoryCharLeft_Face.material = new Material(m_StoryCharLeft_Face.material);
			m_StoryCharRight_Face.material = new Material(m_StoryCharRight_Face.material);
			m_Feature_Face.material = new Material(m_Feature_Face.material);
			m_Feature_BigPic.material = new Material(m_Feature_BigPic.material);
		}

		m_bFacebook = false;
		// Only a snippet whose action is "FBConnect" gets the Facebook button set on every page,
		// and the auto-continue in Process.
		if ((m_Snippet.HasAction()) && (m_Snippet.GetAction() == "FBConnect")) {
			m_bFacebook = true;
		}

		m_iCurrentPage = 0;
		ShowPage(m_iCurrentPage);

		// Play(true) followed by Reset restarts each tweener from its start, so the first page
		// animates in again on every Setup.
		foreach (UITweener t in m_Tweeners) {
			t.Play(true);
			t.Reset();
		}

		// Mark snippet as no longer pending to be consumed
		m_Snippet.DismissedCallback();

		// Save all of that
		GameData.GetInstance().Save();
	}

	public void ShowPage(int iPage) {
		GameDataDialogSnippetPage page = m_Snippet.GetPage(iPage);

		NGUITools.SetActive(m_Panel_StoryL, false);
		NGUITools.SetActive(m_Panel_StoryR, false);
		NGUITools.SetActive(m_Panel_Feature, false);

		switch (page.m_eLayout)	{
		case ESnippetLayout.Feature: {
			// a Feature-style page has a title, character icon, image, and regular body text
			Material m = new Material(m_Feature_Face.material);
			m.mainTexture = UIScreenManager.GetDialogCharacterTexture(page.m_strCharacterIcon, true);
			Destroy(m_Feature_Face.material);
			m_Feature_Face.material = m;

			Material bigPicMaterial = new Material(m_Feature_BigPic.material);
			bigPicMaterial.mainTexture = UIScreenManager.GetInterstitialImage(page.m_strBigImage);
			Destroy(m_Feature_BigPic.material);
			m_Feature_BigPic.material = bigPicMaterial;

			m_Feature_Title.text = page.m_strTitle.ToUpper();
			m_Feature_BodyText.text = page.m_strBodyText;
			NGUITools.SetActive(m_Panel_Feature, true);
		}
			break;
		case ESnippetLayout.StoryR: {
			// a StoryR-style page has a right-oriented character and icon, with mirrored text
			Material m = new Material(m_StoryCharRight_Face.material);
			m.mainTexture = UIScreenManager.GetDialogCharacterTexture(page.m_strCharacterIcon, false);
			Destroy(m_StoryCharRight_Face.material);
			m_StoryCharRight_Face.material = m;
			m_StoryCharRight_BodyText.text = page.m_strBodyText;
			NGUITools.SetActive(m_Panel_StoryR, true);
		}
			break;
		// Any layout value not matched above is drawn as StoryL.
		default:
		case ESnippetLayout.StoryL: {
			// a StoryL-style page has a left-oriented character and icon, with mirrored text
			Material m = new Material(m_StoryCharLeft_Face.material);
			m.mainTexture = UIScreenManager.GetDialogCharacterTexture(page.m_strCharacterIcon, false);
			Destroy(m_StoryCharLeft_Face.material);
			m_StoryCharLeft_Face.material = m;
			m_StoryCharLeft_BodyText.text = page.m_strBodyText;
			NGUITools.SetActive(m_Panel_StoryL, true);
		}
			break;
		}

		// Pages after the first snap the tweeners to their end state, so only the opening page
		// plays the entry animation.
		if (iPage > 0) {
			SkipTweeners();
		}

		// Facebook wins on every page. Otherwise the Action button shows only on the last page of
		// a snippet that has an action. With three pages and an action, pages 0 and 1 get Continue
		// only, and page 2 (2 == 3-1) gets Continue and Action.
		if (m_bFacebook) {
			NGUITools.SetActive(m_ButtonSet_Facebook, true);
			NGUITools.SetActive(m_ButtonSet_ContinueOnly, false);
			NGUITools.SetActive(m_ButtonSet_ContinueAndAction, false);
		}
		else if (!m_Snippet.HasAction() || (iPage < m_Snippet.GetNumPages()-1)) {
			NGUITools.SetActive(m_ButtonSet_Facebook, false);
			NGUITools.SetActive(m_ButtonSet_ContinueOnly, true);
			NGUITools.SetActive(m_ButtonSet_ContinueAndAction, false);
		}
		else {
			NGUITools.SetActive(m_ButtonSet_Facebook, false);
			NGUITools.SetActive(m_ButtonSet_ContinueOnly, false);
			NGUITools.SetActive(m_ButtonSet_ContinueAndAction, true);
			m_ActionButtonText.text = m_Snippet.GetActionButtonText();
		}

		UpdatePageCounter();
	}

	public void UpdatePageCounter() {
		// The counter is 1-based and uses m_iCurrentPage, not the iPage argument. For example,
		// index 1 of 3 pages shows "2 / 3"; a single-page snippet hides both labels.
		if (m_Snippet.GetNumPages() > 1) {
			m_PageNumber.text = string.Format("{0} / {1}", m_iCurrentPage + 1, m_Snippet.GetNumPages());
			m_PageNumber2.text = string.Format("{0} / {1}", m_iCurrentPage + 1, m_Snippet.GetNumPages());
			NGUITools.SetActive(m_PageNumber.gameObject, true);
			NGUITools.SetActive(m_PageNumber2.gameObject, true);
		}
		else {
			NGUITools.SetActive(m_PageNumber.gameObject, false);
			NGUITools.SetActive(m_PageNumber2.gameObject, false);
		}
	}

	public void SkipTweeners() {
		foreach (UITweener t in m_Tweeners) {
			t.Play(true);
			t.Reset();
			t.Skip();
		}
	}

	public override void Process(float fTimeStep) {
		if ((m_bFacebook) && (m_eState == EUIScreenState.Active) && PTFacebook.IsLoggedIn()) {
			// Cleared before continuing so a login seen on later frames does not continue again.
			m_bFacebook = false;
			ContinueButtonPressed();
		}

		m_fTimeVisible += RealTime.deltaTime;
	}

	public override void Enter() {
		m_fTimeVisible = 0;
	}

	public override void Exit() {
		// clean up our custom materials to make sure we aren't holding on to stale images
		m_StoryCharLeft_Face.material.mainTexture = null;
		m_StoryCharRight_Face.material.mainTexture = null;
		m_Feature_Face.material.mainTexture = null;
		m_Feature_BigPic.material.mainTexture = null;
	}

	public void ContinueButtonPressed() {
		// Not yet on the last page, so advance one page and redraw it.
		if (m_iCurrentPage < m_Snippet.GetNumPages()-1) {
			// click on 'Continue' advances the page
			m_iCurrentPage++;
			ShowPage(m_iCurrentPage);
		}
		else {
			// end of the line

			PostAnalytics(false);

			// Weapon and online-challenge snippets open their screens without a back-stack entry;
			// every other snippet opens ChallengeMap normally.
			if ((m_Snippet.GetID() == "PremiumWeapons") || (m_Snippet.GetID() == "WeaponMods")) {
				m_ScreenManager.ActivateScreen("WeaponSelect", EUIScreenActivate.DoNotAddToBackStack);
			}
			else if ((m_Snippet.GetID() == "OnlineChallenges_HasPlayedDaily")
			         || (m_Snippet.GetID() == "OnlineChallenges_NeverPlayed")) {
				m_ScreenManager.ActivateScreen("OnlineChallenges", EUIScreenActivate.DoNotAddToBackStack);
			}
			else {
				m_ScreenManager.ActivateScreen("ChallengeMap", EUIScreenActivate.Normal);
			}
		}
	}

	public override void ButtonPressed(string strButton) {
		// Forcing the index to the last page makes ContinueButtonPressed take its exit branch at
		// once, without drawing that page. The analytics outcome is "NotNow".
		if (strButton == "HWBack") {
			// jump to the last page and trigger the continue function
			m_iCurrentPage=m_Snippet.GetNumPages()-1;
			ContinueButtonPressed();
		}
	}


	/// <summary>
	/// Logs the "Action" outcome, then hands control to the snippet. This method does not change
	/// screens itself.
	/// </summary>
	public void ActionButtonPressed() {
		PostAnalytics(true);

		m_Snippet.PerformAction();
	}

	public void PostAnalytics(bool bActionButtonPressed) {	
		// A "Interstitial Screen" event should be triggered
		// upon leaving the screen 'G_Interstitial' which contains:
        // Interstitial screen: e.g. Login Race
        // Displayed for: e.g. 15.3 sec
        // Outcome: e.g. action (button) or not (unlogged/back button)
		
		string interstitialScreen = m_Snippet.GetID();
		string outcomeValue = bActionButtonPressed ? "Action" : "NotNow"; 
		
		// Formats to one decimal place; for example, 15.34 seconds becomes "15.3".
		string displayedDurationSec = m_fTimeVisible.ToString("F1");
		
		// GA reporting
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters["InterstitialID"] = interstitialScreen;
		parameters["DisplayedSeconds"] = displayedDurationSec;
		parameters["Outcome"] = outcomeValue;
		PTAnalytics.LogEventWithParameters("G_Interstitial", parameters);
	}
}
