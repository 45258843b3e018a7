/*
 * Reads dialog snippets and their pages from XML, tracks whether each is unlocked and seen, and
 * runs its action button. Pages localise their title and body when built, so they hold display
 * text. A snippet's Unlocked and Seen flags are changed by CheckUnlock, DismissedCallback and
 * ResetProgress, and are persisted by Save and Load under keys built from its ID. IsPending is
 * true from unlock until the screen is dismissed.
 */
using UnityEngine;
using System.Collections.Generic;

// how a snippet page is laid out on the interstitial screen
public enum ESnippetLayout
{
	Feature,
	StoryL,
	StoryR,
}

// One page of a dialog snippet: <Page Layout="Feature" Title="STR_..." Body="STR_..." Char="..." Image="..." />
public class GameDataDialogSnippetPage
{
	public ESnippetLayout m_eLayout;
	public string m_strTitle;
	public string m_strBodyText;
	public string m_strCharacterIcon;
	public string m_strBigImage;

	public GameDataDialogSnippetPage(PTXmlNode node)
	{
		// A missing Layout attribute gives Feature, while Enum.Parse throws on a value that names
		// no member, matched case-sensitively.
		m_eLayout = (ESnippetLayout)System.Enum.Parse(typeof(ESnippetLayout), XmlUtil.GetString(node, "Layout", "Feature"));
		// Title and Body are looked up as text keys here, so the fields keep the looked-up text,
		// not the keys.
		m_strTitle = Text.Get(XmlUtil.GetString(node, "Title", string.Empty));
		m_strBodyText = Text.Get(XmlUtil.GetString(node, "Body", string.Empty));
		m_strCharacterIcon = XmlUtil.GetString(node, "Char", string.Empty);
		m_strBigImage = XmlUtil.GetString(node, "Image", string.Empty);
	}
}

// A dialog snippet (interstitial pages) that unlocks once a challenge is completed and is shown once:
// <Snippet ID="..." UnlockAfter="challenge ID" Action="FBConnect" ActionButton="STR_..."> <Page .../> ... </Snippet>
// Actions: "FBConnect" (Facebook login), "Screen:<name>" (opens that screen).
public class GameDataDialogSnippet
{
	string m_strID;
	string m_strUnlockAfter;
	string m_strAction;
	string m_strActionButton;
	/// <summary>
	/// Pages are stored in document order.
	/// </summary>
	List<GameDataDialogSnippetPage> m_Pages = new List<GameDataDialogSnippetPage>();
	bool m_bUnlocked;
	bool m_bSeen;

	public GameDataDialogSnippet(PTXmlNode node)
	{
		m_strID = XmlUtil.GetString(node, "ID", string.Empty);
		m_strUnlockAfter = XmlUtil.GetString(node, "UnlockAfter", string.Empty);
		m_strAction = XmlUtil.GetString(node, "Action", string.Empty);
		m_strActionButton = XmlUtil.GetString(node, "ActionButton", string.Empty);
		foreach (PTXmlNode nodePage in node.SelectNodes("Page"))
		{
			m_Pages.Add(new GameDataDialogSnippetPage(nodePage));
		}
	}

	public string GetID()
	{
		return m_strID;
	}

	public int GetNumPages()
	{
		return m_Pages.Count;
	}

	public GameDataDialogSnippetPage GetPage(int iPage)
	{
		// The index is clamped, so -1 gives page 0 and a large index gives the last page; with no
		// pages it becomes 0, so callers need GetNumPages above zero.
		return m_Pages[Mathf.Clamp(iPage, 0, m_Pages.Count - 1)];
	}

	public bool HasAction()
	{
		// A missing Action attribute reads as empty, which means no action.
		return m_strAction != string.Empty;
	}

	public string GetAction()
	{
		return m_strAction;
	}

	public string GetActionButtonText()
	{
		return Text.Get(m_strActionButton);
	}

	public void PerformAction()
	{
		// Only these two forms do anything; any other action string is ignored.
		if (m_strAction == "FBConnect")
		{
			PTFacebook.Login(null);
		}
		else if (m_strAction.StartsWith("Screen:"))
		{
			// Everything after the prefix is the screen name: "Screen:Store" activates "Store".
			UIScreenManager.GetInstance().ActivateScreen(m_strAction.Substring("Screen:".Length), EUIScreenActivate.Normal);
		}
	}

	// the interstitial screen closed: shown
	public void DismissedCallback()
	{
		m_bSeen = true;
	}

	public void CheckUnlock()
	{
		// Unlocking only goes one way here; only ResetProgress or Load can clear the flag.
		if (m_bUnlocked)
		{
			return;
		}

		GameDataChallenge chal = GameData.GetInstance().FindChallengeByID(m_strUnlockAfter, false);
		// An empty UnlockAfter unlocks on the first check, while an ID that matches no challenge
		// never unlocks.
		if (m_strUnlockAfter == string.Empty || (chal != null && chal.IsCompleted()))
		{
			m_bUnlocked = true;
		}
	}

	public bool IsUnlocked()
	{
		return m_bUnlocked;
	}

	// unlocked, not yet shown
	public bool IsPending()
	{
		return m_bUnlocked && !m_bSeen;
	}

	public void ResetProgress()
	{
		m_bUnlocked = false;
		m_bSeen = false;
	}

	public void Load()
	{
		// Keys have the form "Snippet.<ID>.Unlocked", so snippets that share an ID share their
		// saved flags.
		m_bUnlocked = GameData.LoadBool("Snippet." + m_strID + ".Unlocked", false);
		m_bSeen = GameData.LoadBool("Snippet." + m_strID + ".Seen", false);
	}

	public void Save()
	{
		GameData.SaveBool("Snippet." + m_strID + ".Unlocked", m_bUnlocked);
		GameData.SaveBool("Snippet." + m_strID + ".Seen", m_bSeen);
	}
}
