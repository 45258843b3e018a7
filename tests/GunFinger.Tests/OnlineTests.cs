using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	/// <summary>
	/// The daily challenge panel, looked up again on each call from the online challenges screen.
	/// </summary>
	static OnlineChallengePanel_DailyChallenge Daily()
	{
		return UIScreen_OnlineChallenges.GetInstance().GetComponentInChildren<OnlineChallengePanel_DailyChallenge>();
	}

	static OnlineChallengePanel_CoopChallenge Coop()
	{
		return UIScreen_OnlineChallenges.GetInstance().GetComponentInChildren<OnlineChallengePanel_CoopChallenge>();
	}

	[Fact]
	public void J16_OnlineChallenges_DailyPanelPlays()
	{
		Online.Start();
		Online.OpenOnlineChallenges();
		Assert.Equal("OnlineChallenges", TestGame.Screen());
		// Only the hours and the tens of minutes are matched, so the check holds at any minute or
		// second inside that ten-minute window.
		Assert.StartsWith(Text.Get("STR_ONLINECHALLENGE_ENDSIN") + " 11:5", Daily().m_Status.text);
		TestGame.Tap("OnlineChallengePanel_DailyChallenge");
		Assert.Contains("NameLabel: DAILY CHALLENGE\n  TimeLeftLabel: Ends in 11:5", TestGame.Shown());

		// A daily challenge is played on the Barn level, whatever challenge the map has reached.
		MissionTests.PlayToPerkSelect(null);
		Assert.Equal("Barn", Host.s_sLoadedLevel);
		TestGame.Tap("ContinueButtonPressed");
		// After the reload the panel shows the finished state: the button views scores, and the
		// status counts down to the next challenge.
		TestGame.Reload();
		TestGame.Tap("OnlineChallenges");
		Assert.Equal(Text.Get("STR_ONLINECHALLENGES_VIEWSCORES"), Daily().m_ButtonText.text);
		Assert.StartsWith(Text.Get("STR_DAILYCHALLENGE_NEXTCHALLENGE"), Daily().m_Status.text);
		Assert.Empty(Host.s_aExceptions);
	}

	// A replay the same day costs gold: Continue spends it, and without it Play prompts for more and loads nothing.
	[Fact]
	public void DailyReplay_CostsGold_AndPromptsWithoutIt()
	{
		Online.Start();
		GameDataPlayer player = TestGame.Player();
		player.SetCurrentCurrency(ECurrencyType.Gold, 15);
		TestGame.Tap("StartButtonPressed");
		// The first round's play leaves all 15 gold. The same-day replay in the second round takes
		// 10 and leaves 5.
		foreach (int iGoldLeft in new[] { 15, 5 })
		{
			TestGame.Tap("OnlineChallenges");
			TestGame.Tap("OnlineChallengePanel_DailyChallenge");
			MissionTests.PlayToPerkSelect(null);
			TestGame.Tap("ContinueButtonPressed");
			Assert.Equal(iGoldLeft, player.GetCurrentCurrency(ECurrencyType.Gold));
			TestGame.Reload();
			// Each round starts again from 15 gold, so each expected balance shows what that
			// round's play alone cost.
			player.SetCurrentCurrency(ECurrencyType.Gold, 15);
		}
		TestGame.Tap("OnlineChallenges");
		TestGame.Tap("OnlineChallengePanel_DailyChallenge");
		// 5 gold is below the 10 a replay took, so Play has to prompt instead of loading the
		// level.
		player.SetCurrentCurrency(ECurrencyType.Gold, 5);
		TestGame.Tap("PlayButtonPressed");
		Assert.Equal("GetMoreCurrency", TestGame.Modal());
		Assert.Equal("DailyChallenge", TestGame.Screen());
		Assert.Equal(5, player.GetCurrentCurrency(ECurrencyType.Gold));
	}

	[Theory]
	[InlineData("2026-01-02T00:05:00Z", "STR_ONLINECHALLENGES_PROCESSINGRESULTS")]
	[InlineData(null, "STR_ONLINECHALLENGE_NOTAVAILABLE")]
	public void DailyPanel_ProcessingOrOffline_CannotPlay(string strServerTime, string strStatus)
	{
		// A null server time makes the login answer an error, which leaves the game offline. The
		// time just past midnight falls in the window where the day's results are processed.
		Online.Start("{}", () => Online.s_Answers["DeviceAuthentication"] = p => strServerTime == null ? Online.Dict("error", "down") : Online.Login(strServerTime));
		Online.OpenOnlineChallenges();
		Assert.StartsWith(Text.Get(strStatus), Daily().m_Status.text);
		// FrontEndScene.Tap reports a disabled control as text instead of throwing, so the refusal
		// can be asserted.
		Assert.Equal("OnlineChallengePanel_DailyChallenge is disabled: it takes no tap", FrontEndScene.Tap("OnlineChallengePanel_DailyChallenge"));
		Assert.Equal("OnlineChallenges", TestGame.Screen());
	}

	[Theory]
	[InlineData(-60, 120, true, "01:59:")]
	[InlineData(60, 180, false, "STR_ONLINECHALLENGE_NEXTIN")]
	[InlineData(-180, -10, false, "STR_ONLINECHALLENGES_PROCESSINGRESULTS")]
	[InlineData(-180, -60, false, "STR_ONLINECHALLENGE_NOTAVAILABLE")]
	public void CoopPanel_ShowsStateAndPlaysOnlyWhileActive(int iStartMinutes, int iEndMinutes, bool bActive, string strStatus)
	{
		// The coop window is set in minutes around the login's server time. With the cases above,
		// results are still processing 10 minutes after the end but no longer an hour after it.
		DateTime dtServer = DateTime.Parse(Online.c_strServerTime).ToUniversalTime();
		// A zero refresh interval makes the challenge be fetched again on each visit. The answer
		// reads the captured minute values when it runs, so changing them later changes what the
		// next fetch returns.
		Online.Start("{\"BackEnd.RefreshInterval.CoopChallenge\":\"00:00:00\"}", () => Online.s_Answers["GetCoopChallenge"] = p => Online.Dict("scriptData", Online.Dict("coopChallenge", Online.Dict(
			"type", "Headshots", "description", "STR_ONLINECHALLENGES_PLAY", "target", 1000, "progress", 250,
			"start", dtServer.AddMinutes(iStartMinutes).ToString("yyyy-MM-ddTHH:mm:ss"), "end", dtServer.AddMinutes(iEndMinutes).ToString("yyyy-MM-ddTHH:mm:ss")))));
		Online.OpenOnlineChallenges();
		Assert.Contains(strStatus.StartsWith("STR_") ? Text.Get(strStatus) : strStatus, Coop().m_Status.text);
		Assert.Equal(bActive, Coop().m_PlayButton.isEnabled);
		if (bActive)
		{
			// Progress is shown with a thousands separator.
			Assert.Equal("250 / 1,000", Coop().m_GlobalProgress.text);
		}
		// A null result means the tap was taken.
		Assert.Equal(bActive ? null : "OnlineChallengePanel_CoopChallenge is disabled: it takes no tap", FrontEndScene.Tap("OnlineChallengePanel_CoopChallenge"));
		// 45 frames lets the screen fade finish.
		TestGame.Frames(45);
		Assert.Equal(bActive ? "CoopChallenge" : "OnlineChallenges", TestGame.Screen());
		if (bActive)
		{
			// The challenge and its results window end while the player is away.
			iStartMinutes = -180; iEndMinutes = -60;
			// Coming back fetches the challenge again and now gets the ended window, so the panel
			// falls back to not available.
			UIScreenManager.GetInstance().Back();
			TestGame.Frames(45);
			Assert.Equal(Text.Get("STR_ONLINECHALLENGE_NOTAVAILABLE"), Coop().m_Status.text);
			Assert.Equal(Text.Get("STR_ONLINECHALLENGES_PLAY"), Coop().m_ButtonText.text);
		}
	}

	[Fact]
	public void OnlineChallenges_LockedOutUntilBarnIIICleared()
	{
		// Before BarnIII is cleared the back end is blocked and never logs in.
		Online.Start("{}", null, true);
		TestGame.Tap("StartButtonPressed");
		OnlineChallengesButton button = UIScreen_ChallengeMap.GetInstance().GetComponentInChildren<OnlineChallengesButton>();
		Assert.Equal(PTBackEnd.GameSparksActivationStatus.Blocked_FromProgress, PTBackEnd.GetGameSparksActivationStatus());
		Assert.False(PTBackEnd.IsLoggedIn());
		Assert.True(button.m_Padlock.activeSelf);

		// Clearing BarnIII is enough for the login to happen within a few frames, without leaving
		// the map.
		GameData.GetInstance().FindChallengeByID("BarnIII", false).SkipChallenge();
		TestGame.Frames(5);
		Assert.True(PTBackEnd.IsLoggedIn());
		Assert.False(button.m_Padlock.activeSelf);
		Assert.True(button.m_ButtonHighlighted.activeSelf);

		// more mod points than play can give locks the player out
		TestGame.Player().SetCurrentCurrency(ECurrencyType.ModPoints, 1746);
		TestGame.Frames(5);
		Assert.True(button.m_Padlock.activeSelf);
		Assert.True(button.m_ButtonGreyed.activeSelf);
	}

	// The snippet a challenge unlocks, as the map shows it once the challenges up to it are cleared.
	static void ShowSnippet(string strUnlockedBy)
	{
		TestGame.Start();
		// Only the challenges before the given one are cleared here, and each of their snippets is
		// dismissed. For "BarnII" that clears BarnI, then BarnII is cleared below and its snippet
		// is the one left to show.
		foreach (string strID in new[] { "BarnI", "BarnII", "BarnIII" }.TakeWhile(s => s != strUnlockedBy))
		{
			GameData.GetInstance().FindChallengeByID(strID, false).SkipChallenge();
			TestGame.DismissSnippets();
		}
		GameData.GetInstance().FindChallengeByID(strUnlockedBy, false).SkipChallenge();
		// Without this the start button would not go through the map flow that shows the snippet.
		TestGame.Player().SetNewGame(false);
		TestGame.Tap("StartButtonPressed");
		Assert.Equal("Interstitial", TestGame.Screen());
	}

	[Fact]
	public void J18_Interstitial_PagesThenNextScreen()
	{
		TestGame.Start();
		GameData.GetInstance().FindChallengeByID("BarnII", false).SkipChallenge();
		TestGame.Player().SetNewGame(false);
		TestGame.Tap("StartButtonPressed");
		UIScreen_Interstitial screen = UIScreen_Interstitial.GetInstance();
		Assert.Equal("Interstitial", TestGame.Screen());
		Assert.Equal("1 / 2", screen.m_PageNumber.text);
		Assert.Equal(Text.Get("STR_SNIPPET_FB_PAGE1"), screen.m_StoryCharLeft_BodyText.text);
		Assert.True(screen.m_Panel_StoryL.activeSelf);
		Assert.True(screen.m_ButtonSet_Facebook.activeSelf);

		TestGame.Tap("ContinueButtonPressed");
		Assert.Equal("2 / 2", screen.m_PageNumber.text);
		Assert.True(screen.m_Panel_StoryR.activeSelf);
		Assert.False(screen.m_Panel_StoryL.activeSelf);

		TestGame.Tap("ContinueButtonPressed");
		Assert.Equal("ChallengeMap", TestGame.Screen());
		// After a restart the same snippet is not shown again; Start goes straight to the map.
		TestGame.Restart();
		TestGame.Tap("StartButtonPressed");
		Assert.Equal("ChallengeMap", TestGame.Screen());
		Assert.Empty(Host.s_aExceptions);
	}

	[Theory]
	[InlineData("BarnI", "ContinueButtonPressed", "WeaponSelect")]
	[InlineData("BarnIII", "ContinueButtonPressed", "OnlineChallenges")]
	[InlineData("BarnII", "Escape", "ChallengeMap")]
	public void Interstitial_LastPageLeadsOn(string strUnlockedBy, string strButton, string strScreen)
	{
		ShowSnippet(strUnlockedBy);
		TestGame.Tap(strButton);
		Assert.Equal(strScreen, TestGame.Screen());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Interstitial_FacebookSnippetContinuesOnceLoggedIn(bool bLoginSucceeds)
	{
		ShowSnippet("BarnII");
		// The handler stands in for the login dialog. Only a successful login sets a user.
		FB.s_LoginHandler = strScope =>
		{
			if (bLoginSucceeds)
			{
				FB.SetLoggedIn("42", "token");
			}
			return new FBResult("{}");
		};
		TestGame.Tap("ActionButtonPressed");
		// The login is asked for exactly once, whether or not it succeeds.
		Assert.Single(FB.s_aLoginScopes);
		// The page only moves on once the login took; a failed login stays on page 1.
		Assert.Equal(bLoginSucceeds ? "2 / 2" : "1 / 2", UIScreen_Interstitial.GetInstance().m_PageNumber.text);
		Assert.Equal(bLoginSucceeds, UIScreen_Interstitial.GetInstance().m_ButtonSet_ContinueAndAction.activeSelf);
	}
}
