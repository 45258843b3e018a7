/*
 * Drives the game's Facebook, Google Play and rating flows through taps and direct calls.
 * FacebookAnswers decides what the FB login, graph and invite handlers return, and LastAnalytics
 * picks out the analytics line that a step logs. TestGame.Start and Restart reset every static of
 * the game's and FB's assemblies, so the handlers must be installed again after each restart. The
 * tests check login state, achievements, currency, recorded calls and analytics results, and
 * several end by asserting that Host recorded no exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SocialTests
{
	static void FacebookAnswers(bool bLoginSucceeds, string strInviteAnswer = "{\"to\":[\"11\",\"12\"]}")
	{
		// On success, user 42 is marked logged in before the answer is returned; on failure, the
		// answer is a cancelled result.
		FB.s_LoginHandler = strScope =>
		{
			if (bLoginSucceeds)
			{
				FB.SetLoggedIn("42", "token");
			}
			return new FBResult(bLoginSucceeds ? "{}" : "{\"cancelled\":true}");
		};
		// Profile queries get the name Ann; any other graph call, the score post among them, gets
		// true.
		FB.s_ApiHandler = call => new FBResult(call.m_sQuery.Contains("/me?") ? "{\"name\":\"Ann\"}" : "true");
		// The default answer names two recipients, which the two-invite gold reward in J27 counts
		// on.
		FB.s_AppRequestHandler = call => new FBResult(strInviteAnswer);
	}

	// The last analytics event of that name the game logged while it did a thing.
	static string LastAnalytics(string strEvent, System.Action act)
	{
		// The trailing space stops a longer event name with the same start from matching; Last
		// throws when no line matched, which fails the test.
		return TestGame.Logged(act).Last(l => l.StartsWith("Analytics: " + strEvent + " "));
	}

	[Fact]
	public void J27_Facebook_LoginInviteLogout()
	{
		TestGame.Start();
		FacebookAnswers(true);
		TestGame.Tap("OptionsButtonPressed");
		// Tapping invite while logged out logs in first and then publishes the score, so the
		// publish event reports Success.
		Assert.EndsWith(" Result=Success", LastAnalytics("S_FacebookPublishScore", () => TestGame.Tap("FBInvitePressed")));
		Assert.True(PTFacebook.IsLoggedIn());
		Assert.Equal("user_friends, publish_actions", FB.s_aLoginScopes.Single());
		Assert.Equal("Ann", PTFacebookInterface.GetInstance().GetUserName());
		Assert.True(PTAchievements.GetInstance().GetAchievement("Achievement_WellConnected").IsUnlocked());
		FB.ApiCall post = FB.s_aApiCalls.Single(c => c.m_sQuery.StartsWith("/v2.0/me/scores"));
		Assert.Equal(TestGame.Player().GetHighestLevelUnlocked().ToString(), post.m_FormData["score"]);

		int iGold = TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold);
		TestGame.Tap("FBInvitePressed");
		Assert.Equal("Dialog_MessageBoxMedium", TestGame.Modal());
		TestGame.Tap("OK");
		Assert.Equal(Text.Get("STR_INVITEFRIENDS"), FB.s_aAppRequests.Single().m_sTitle);
		TestGame.Restart();
		// Two recipients give twice the per-invite gold, and it is still there after the restart,
		// so it was saved.
		Assert.Equal(iGold + 2 * PTFacebook.c_iGoldPerInvite, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.True(PTFacebook.WasLoggedIn());

		// The restart reset every static, these handlers included, so they are set again.
		FacebookAnswers(true);
		TestGame.Tap("OptionsButtonPressed");
		TestGame.Tap("FBInvitePressed");
		TestGame.Tap("FBLogoutPressed");
		Assert.Equal(1, FB.s_iLogoutCount);
		Assert.False(PTFacebook.IsLoggedIn());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void Facebook_CancelledLoginAndInvite_NothingGained()
	{
		TestGame.Start();
		FacebookAnswers(false);
		bool? bLoginResult = null;
		// A failed login reports false to its callback and logs Error.
		Assert.EndsWith(" Result=Error", LastAnalytics("S_FacebookLogin", () => PTFacebook.Login(b => bLoginResult = b)));
		Assert.False(bLoginResult.Value);
		Assert.False(PTFacebook.IsLoggedIn());
		Assert.False(PTAchievements.GetInstance().GetAchievement("Achievement_WellConnected").IsUnlocked());

		bool bCalledBack = false;
		FacebookAnswers(true, "{\"cancelled\":true}");
		PTFacebook.Login(b => bCalledBack = b);
		Assert.True(bCalledBack);
		int iGold = TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold);
		Assert.Contains(" Result=Cancelled", LastAnalytics("S_FacebookInvite", PTFacebook.InviteFriends));
		Assert.Equal(iGold, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));

		// an empty answer (the dialog failed): nobody invited, still logged
		FacebookAnswers(true, "");
		Assert.Contains(" Result=Unknown", LastAnalytics("S_FacebookInvite", PTFacebook.InviteFriends));
		Assert.Equal(iGold, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
	}

	[Fact]
	public void Facebook_ShareOnFeed()
	{
		TestGame.Start();
		FacebookAnswers(true);
		FB.s_FeedHandler = call => new FBResult("{\"id\":\"post1\"}");
		PTFacebook.Login(null);
		Assert.EndsWith(" Result=Success", LastAnalytics("S_FacebookShare", PTFacebook.ShareOnFeed));
		Assert.Equal(Text.Get("STR_FACEBOOK_SHARECAPTION"), FB.s_aFeeds.Single().m_sLinkCaption);
	}

	[Fact]
	public void J28_GooglePlay_SignInThenLeaderboardsAndScores()
	{
		TestGame.Start();
		// Start alone asks for sign-in once, yet the player stays signed out until the sign-in
		// completes.
		Assert.Equal(1, PlayGameServices.s_iAuthenticateCount);
		Assert.False(PTGPGServicesManager.GetInstance().IsAuthenticated());
		AchievementTests.SignInToGooglePlay();
		Assert.True(PTGPGServicesManager.GetInstance().IsAuthenticated());
		Assert.False(((UIScreen_Options)UIScreenManager.GetInstance().GetCurrentScreen()).m_GPConnectButton.activeSelf);

		PTLeaderboards.SubmitScore("TotalZombieKills", 120);
		// A board the game doesn't know submits nothing: only the 120 reaches the service.
		PTLeaderboards.SubmitScore("NoSuchBoard", 1);
		Assert.Equal(120L, PlayGameServices.s_aSubmittedScores.Single().m_lScore);
		TestGame.Player().SetNewGame(false);
		TestGame.Tap("ContinueButtonPressed");
		TestGame.Tap("StartButtonPressed");
		TestGame.Tap("Leaderboards");
		Assert.Equal(1, PlayGameServices.s_iShowLeaderboardsCount);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void GooglePlay_CancelledSignInRemembered_NoScoresWhileSignedOut()
	{
		TestGame.Start();
		PlayGameServices.s_AuthenticateHandler = () => GPGManager.RaiseAuthenticationFailed("sign-in cancelled");
		TestGame.Tap("OptionsButtonPressed");
		Assert.Contains(" Service=GPGServices Action=", LastAnalytics("S_Connection", () => TestGame.Tap("GPConnectPressed")));
		PTLeaderboards.SubmitScore("TotalZombieKills", 120);
		Assert.Empty(PlayGameServices.s_aSubmittedScores);
		// The explicit save puts the cancelled sign-in on disk before the restart; after the
		// restart the game asks for no sign-in.
		GameData.GetInstance().Save();
		TestGame.Restart();
		Assert.Equal(0, PlayGameServices.s_iAuthenticateCount);
		Assert.False(PTGPGServicesManager.GetInstance().AuthenticationAttempted());
	}

	[Fact]
	public void J29_Rating_ForcedPromptAndRatedRemembered()
	{
		TestGame.Start();
		UniRate.s_bNetworkAvailable = true;
		TestGame.Tap("OptionsButtonPressed");
		TestGame.Tap("RateGame");
		// The forced prompt from options appears at once, exactly one time.
		Assert.Equal(1, UniRate.Instance.m_iPromptsShown);
		Assert.Equal(Text.Get("STR_RATEITNOW"), UniRate.Instance.m_aPromptTexts.Single()[2]);
		UniRate.Instance.PressRate();
		// The store opens: the game goes to the background.
		Host.Pause(true);

		TestGame.Restart();
		UniRate.s_bNetworkAvailable = true;
		TestGame.Player().SetNewGame(false);
		TestGame.Tap("StartButtonPressed");
		PTRating.RateGame();
		TestGame.Frames(5);
		// Once the player has pressed rate, no prompt appears after the restart, even when
		// RateGame is called again.
		Assert.Equal(0, UniRate.Instance.m_iPromptsShown);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void Rating_UnforcedPromptWaitsForTheMapAndDeclineRemembered()
	{
		TestGame.Start();
		UniRate.s_bNetworkAvailable = true;
		TestGame.Player().SetNewGame(false);
		PTRating.RateGame();
		// An unforced request on the main menu waits; the prompt appears once the map screen
		// opens.
		Assert.Equal(0, UniRate.Instance.m_iPromptsShown);
		TestGame.Tap("StartButtonPressed");
		Assert.Equal(1, UniRate.Instance.m_iPromptsShown);
		UniRate.Instance.PressCancel();
		PTRating.RateGame();
		// After a decline, a second request shows no new prompt.
		Assert.Equal(1, UniRate.Instance.m_iPromptsShown);
	}
}
