using System.Collections.Generic;
using UnityEngine;

// The challenge map, the hub of the front end: one pin per unlocked challenge (named by the challenge's id, so a tap on
// it reaches ButtonPressed with that id) opens its details. After a challenge is won, the unlock sequence reveals the
// pins of the challenges it unlocked one by one. It also takes the rating prompt that waited for it.
public class UIScreen_ChallengeMap : UIScreen
{
	/// <summary>
	/// Pins sit at positional id times this along x: id 3 is at x 600, and FocusOn moves the parent
	/// to -600 to centre it.
	/// </summary>
	private const float c_fPinSpacing = 200.0f;
	/// <summary>
	/// Seconds between reveals; the first reveal also waits this long after BeginUnlockSequence.
	/// </summary>
	private const float c_fUnlockRevealTime = 1.0f;

	public GameObject	m_PinParent;
	public GameObject	m_PinTemplate;

	private Dictionary<string, GameObject>	m_Pins = new Dictionary<string, GameObject>();
	private List<GameDataChallenge>			m_UnlockQueue = new List<GameDataChallenge>();
	private float							m_fUnlockTimer = 0.0f;
	private GameDataChallenge				m_FocusChallenge = null;

	private static UIScreen_ChallengeMap	s_Instance = null;
	private static bool						s_bAskForReview = false;
	private static bool						s_bFocusOnLatest = false;

	public static UIScreen_ChallengeMap GetInstance()
	{
		return s_Instance;
	}

	// the rating prompt wanted to show while another screen was up: show it when the map is next up
	public static void SetAskForReview()
	{
		s_bAskForReview = true;
	}

	// called before the map is activated: bFocusOnLatest centres it on the furthest unlocked challenge, else on the current one
	public static void PrepareMap(bool bFocusOnLatest)
	{
		s_bFocusOnLatest = bFocusOnLatest;
	}

	public override void Init()
	{
		s_Instance = this;
		if (m_PinTemplate != null)
		{
			// Hidden so only its copies show on the map.
			m_PinTemplate.SetActive(false);
		}
	}

	public override void Enter()
	{
		Globals.SetFirstFrontEndScreen("ChallengeMap");

		foreach (GameDataChallenge chal in GameData.GetInstance().GetAllChallenges())
		{
			RefreshChallenge(chal);
		}

		m_FocusChallenge = s_bFocusOnLatest ? GetLatestUnlocked() : GameData.GetInstance().GetCurrentChallenge();
		// The flag holds for one Enter only.
		s_bFocusOnLatest = false;
		FocusOn(m_FocusChallenge);
	}

	public override void Process(float fTimeStep)
	{
		// While reveals remain, the dialog snippet and the rating prompt wait.
		if (m_UnlockQueue.Count > 0)
		{
			m_fUnlockTimer -= fTimeStep;
			if (m_fUnlockTimer <= 0.0f)
			{
				GameDataChallenge chal = m_UnlockQueue[0];
				// Removed from the queue before the refresh, since RefreshChallenge keeps a queued
				// pin hidden.
				m_UnlockQueue.RemoveAt(0);
				RefreshChallenge(chal);
				FocusOn(chal);
				SoundManager.Play(SoundManager.ESound.Combo_Award2);
				m_fUnlockTimer = c_fUnlockRevealTime;
			}
		}
		else if (m_eState == EUIScreenState.Active && !m_ScreenManager.IsModalDialogActive() && GameData.GetInstance().GetNextDialogSnippet() != null)
		{
			// a story or feature snippet unlocked by the last challenge
			UIScreen_Interstitial.GetInstance().Setup(GameData.GetInstance().GetNextDialogSnippet());
			m_ScreenManager.ActivateScreen("Interstitial", EUIScreenActivate.Normal);
		}
		else if (s_bAskForReview && m_eState == EUIScreenState.Active && !m_ScreenManager.IsModalDialogActive())
		{
			// Cleared first so the prompt shows once.
			s_bAskForReview = false;
			PTRating.RateGame();
		}
	}

	public override void Exit()
	{
		// finish an unlock sequence at once
		GameDataChallenge[] aQueued = m_UnlockQueue.ToArray();
		m_UnlockQueue.Clear();
		foreach (GameDataChallenge chal in aQueued)
		{
			RefreshChallenge(chal);
		}
	}

	public override void ButtonPressed(string strButton)
	{
		if (strButton == "Back" || strButton == "HWBack")
		{
			m_ScreenManager.ActivateScreen("MainMenu", EUIScreenActivate.Normal);
		}
		else if (strButton == "GotoShop")
		{
			m_ScreenManager.ActivateScreen("ShopSelect", EUIScreenActivate.Normal);
		}
		else if (strButton == "EnergyRefill")
		{
			Energy.DisplayRefillScreen();
		}
		else if (strButton == "OnlineChallenges")
		{
			m_ScreenManager.ActivateScreen("OnlineChallenges", EUIScreenActivate.Normal);
		}
		else if (strButton == "Leaderboards")
		{
			LeaderboardsButtonPressed();
		}
		else if (strButton == "Achievements")
		{
			AchievementsButtonPressed();
		}
		else if (strButton == "Profile")
		{
			ProfileButtonPressed();
		}
		else
		{
			// Any other name is taken as a challenge id; taps on locked or unknown ones, and all
			// taps during reveals, do nothing.
			GameDataChallenge chal = GameData.GetInstance().FindChallengeByID(strButton, false);
			if (chal != null && chal.IsUnlocked() && m_UnlockQueue.Count == 0)
			{
				SelectChallenge(chal);
			}
		}
	}

	// opens a challenge's details, the panel flying out from its pin
	public void SelectChallenge(GameDataChallenge chal)
	{
		SoundManager.Play(SoundManager.ESound.UI_Navigate);
		UIScreen_ChallengeDetails.GetInstance().Setup(chal, new Vector3(0.5f, 0.5f, 0.0f));
		m_ScreenManager.ActivateScreen("ChallengeDetails", EUIScreenActivate.Normal);
	}

	public void LeaderboardsButtonPressed()
	{
		PTLeaderboards.ShowLeaderboards();
	}

	public void AchievementsButtonPressed()
	{
		m_ScreenManager.ActivateScreen("WPAchievements", EUIScreenActivate.Normal);
	}

	// the player's online profile is their Facebook account
	public void ProfileButtonPressed()
	{
		if (!PTFacebook.IsLoggedIn() && PTInternet.IsConnected())
		{
			FrontEnd.s_ReturningFromThirdParty = true;
			// A null callback also replaces any login callback still stored from an earlier Login.
			PTFacebook.Login(null);
		}
	}

	// shows a challenge's pin as its data now stands (hidden while locked or waiting in the unlock sequence)
	public void RefreshChallenge(GameDataChallenge chal)
	{
		// A negative positional id gets no pin, and neither does any challenge while the parent or
		// template is missing.
		if (m_PinParent == null || m_PinTemplate == null || chal.GetPositionalID() < 0)
		{
			return;
		}

		GameObject pin;
		// A pin Unity has destroyed tests false and is made again.
		if (!m_Pins.TryGetValue(chal.GetID(), out pin) || !pin)
		{
			pin = Object.Instantiate(m_PinTemplate) as GameObject;
			// Named by the id so a tap reaches ButtonPressed with it.
			pin.name = chal.GetID();
			pin.transform.parent = m_PinParent.transform;
			pin.transform.localPosition = new Vector3(chal.GetPositionalID() * c_fPinSpacing, 0.0f, 0.0f);
			pin.transform.localScale = Vector3.one;
			m_Pins[chal.GetID()] = pin;
		}

		UILabel label = pin.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			// Best stars as asterisks: 2 stars give the name, a new line, then "**".
			label.text = chal.GetName() + "\n" + new string('*', chal.GetBestStars());
		}
		NGUITools.SetActive(pin, chal.IsUnlocked() && !m_UnlockQueue.Contains(chal));
	}

	// after a win: unlocks the challenges that follow a completed one (if that was not done yet), then reveals one by one
	// the newly unlocked challenges whose pins are not on the map yet
	public void BeginUnlockSequence()
	{
		// saved even when the win already unlocked them (CheckDialogSnippetUnlocks): a skip saves nothing else
		GameData.GetInstance().UnlockNextChallenges();
		GameData.GetInstance().Save();

		foreach (GameDataChallenge chal in GameData.GetInstance().GetAllChallenges())
		{
			GameObject pin;
			bool bShown = m_Pins.TryGetValue(chal.GetID(), out pin) && pin && pin.activeSelf;
			// The queue check keeps a second call from queuing a challenge twice; a pin already
			// active is not revealed again.
			if (chal.IsUnlocked() && chal.IsNewlyUnlocked() && !bShown && !m_UnlockQueue.Contains(chal))
			{
				m_UnlockQueue.Add(chal);
			}
		}
		m_fUnlockTimer = c_fUnlockRevealTime;
	}

	private GameDataChallenge GetLatestUnlocked()
	{
		GameDataChallenge latest = null;
		foreach (GameDataChallenge chal in GameData.GetInstance().GetAllChallenges())
		{
			// The strict comparison keeps the first of equal positional ids; with none unlocked
			// this gives null and FocusOn does nothing.
			if (chal.IsUnlocked() && (latest == null || chal.GetPositionalID() > latest.GetPositionalID()))
			{
				latest = chal;
			}
		}
		return latest;
	}

	// scrolls the map so the challenge's pin is in the middle
	private void FocusOn(GameDataChallenge chal)
	{
		if (chal != null && m_PinParent != null)
		{
			SceneUtil.SetX(m_PinParent, -chal.GetPositionalID() * c_fPinSpacing);
		}
	}
}
