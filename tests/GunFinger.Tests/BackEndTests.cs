using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameSparks;
using UnityEngine;
using Xunit;
using Answer = System.Func<System.Collections.Generic.IDictionary<string, object>, System.Collections.Generic.IDictionary<string, object>>;

// The game started with its settings server (a folder on this machine) and the GameSparks stand-in answering.
static class Online
{
	/// <summary>
	/// The server time the default login answer reports.
	/// </summary>
	public const string c_strServerTime = "2026-01-01T12:00:00Z";
	/// <summary>
	/// The folder made by Start, kept so that Restart can point the settings retriever at it again.
	/// </summary>
	static string s_strFolder;
	/// <summary>
	/// Runs on every Restart after Reply is installed and before the scene is built, so whatever it
	/// sets up is in place during boot.
	/// </summary>
	static Action s_Setup;
	/// <summary>
	/// Answers keyed by GameSparks event key. Start replaces the dictionary with an empty one, so
	/// answers never carry over from an earlier test.
	/// </summary>
	public static Dictionary<string, Answer> s_Answers;

	// A player who has cleared the online lockout (BarnIII) starts the game with the settings server up.
	public static void Start(string strSettings = "{}", Action answers = null, bool bLockedOut = false)
	{
		TestGame.Start();
		// A new GUID folder for each call keeps the settings file of one test away from another.
		s_strFolder = Path.Combine(Path.GetTempPath(), "gunfinger-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(s_strFolder);
		// minstate.json is the file the settings retriever fetches from the folder.
		File.WriteAllText(Path.Combine(s_strFolder, "minstate.json"), strSettings);
		// Unless the test wants the lockout, skipping BarnIII clears it before the game is saved.
		if (!bLockedOut)
		{
			GameData.GetInstance().FindChallengeByID("BarnIII", false).SkipChallenge();
			TestGame.DismissSnippets();
		}
		TestGame.Player().SetNewGame(false);
		GameData.GetInstance().Save();
		// s_Answers must exist before Restart, because Reply reads it while the scene boots.
		s_Answers = new Dictionary<string, Answer>();
		s_Setup = answers;
		Restart(true);
	}

	public static void Restart(bool bServerUp)
	{
		TestGame.Reset();
		PTS3FileRetriever.s_strEndpoint = bServerUp ? new Uri(s_strFolder + "/").AbsoluteUri : null;
		GameSparksApi.s_Handler = Reply;
		s_Setup?.Invoke();
		FrontEndScene.Build();
		// Sixty frames give the boot coroutines time to fetch the settings and log in before the
		// test asserts.
		TestGame.Frames(60);
	}

	static IDictionary<string, object> Reply(string strKey, IDictionary<string, object> dictParams)
	{
		// A registered answer takes priority over the defaults below.
		if (s_Answers.TryGetValue(strKey, out var answer))
		{
			return answer(dictParams);
		}
		// Both login events get a login reply; any other event gets an empty dictionary.
		return strKey == "DeviceAuthentication" || strKey == "FacebookConnect" ? Login(c_strServerTime) : Dict();
	}

	public static Dictionary<string, object> Login(string strServerTime)
	{
		// GetFriends is later expected to send back the displayName "Me".
		return Dict("userId", "me", "displayName", "Me", "scriptData", Dict("serverTime", strServerTime));
	}

	public static void OpenOnlineChallenges()
	{
		TestGame.Tap("StartButtonPressed");
		TestGame.Tap("OnlineChallenges");
	}

	/// <summary>
	/// The arguments alternate key and value, and each key is cast to string. Dict("a", 1, "b", 2)
	/// gives {a: 1, b: 2}; a repeated key keeps its last value.
	/// </summary>
	public static Dictionary<string, object> Dict(params object[] aKeyValues)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		for (int i = 0; i < aKeyValues.Length; i += 2)
		{
			dict[(string)aKeyValues[i]] = aKeyValues[i + 1];
		}
		return dict;
	}

	public static List<string> Sent()
	{
		// The keys of every event sent so far, in the order they were sent.
		return GameSparksApi.s_aSent.Select(e => e.m_strEventKey).ToList();
	}
}

public class BackEndTests
{
	static PTServerSettings Settings()
	{
		return PTServerSettings.GetInstance();
	}

	[Fact]
	public void J24_ServerSettings_DownloadedCachedAndOverridden()
	{
		// The settings hold defaults, an android override of Energy.Max and a GB override of the
		// share link.
		Online.Start("{\"LatestVersion\":\"1.2.0\",\"Energy.Max\":5,\"Facebook.ShareLink\":\"http://default\",\"BackEnd.RefreshInterval.Rewards\":\"00:10:00\","
			+ "\"platforms\":{\"android\":{\"Energy.Max\":7}},\"regions\":{\"GB\":{\"Facebook.ShareLink\":\"http://gb\"}}}");
		// 7 rather than 5 shows that the android platform override applies.
		Assert.Equal(7, Settings().GetInt("Energy.Max", 0));
		Assert.Equal("http://default", Settings().GetString("Facebook.ShareLink", null));
		// The locale handler is set after boot, yet the next lookup already uses the GB override.
		AndroidJavaClass.s_Handler = (strClass, strMethod) => strMethod == "_locale" ? "GB" : null;
		Assert.Equal("http://gb", Settings().GetString("Facebook.ShareLink", null));
		// "00:10:00" parses as ten minutes.
		Assert.Equal(TimeSpan.FromMinutes(10), PTBackEnd.GetRefreshInterval(PTBackEnd.ERefreshInterval.Rewards));
		// The theory below shows the game's version is at least 1.0.0 and below 1.1.0, so a
		// LatestVersion of 1.2.0 counts as an update.
		Assert.True(Settings().IsUpdateAvailable());
		Assert.True(PTBackEnd.IsLoggedIn());

		// With the server down, the restart must use the settings cached from the first run.
		Online.Restart(false);
		Assert.Equal(7, Settings().GetInt("Energy.Max", 0));
		Assert.True(Settings().IsUpdateAvailable());
		Assert.Empty(Host.s_aExceptions);
	}

	/// <summary>
	/// The app version sits between the two minimum versions, so 1.1.0 blocks and 1.0.0 activates.
	/// Only the activated case authenticates and logs in.
	/// </summary>
	[Theory]
	[InlineData("{\"GameSparks.Enabled\":false}", PTBackEnd.GameSparksActivationStatus.NotActivated)]
	[InlineData("{\"GameSparks.MinimumVersion\":\"1.1.0\"}", PTBackEnd.GameSparksActivationStatus.Blocked_FromUpdate)]
	[InlineData("{\"GameSparks.MinimumVersion\":\"1.0.0\"}", PTBackEnd.GameSparksActivationStatus.Activated)]
	public void ServerSettings_SwitchTheBackEnd(string strSettings, PTBackEnd.GameSparksActivationStatus eStatus)
	{
		Online.Start(strSettings);
		Assert.Equal(eStatus, PTBackEnd.GetGameSparksActivationStatus());
		Assert.Equal(eStatus == PTBackEnd.GameSparksActivationStatus.Activated, Online.Sent().Contains("DeviceAuthentication"));
		Assert.Equal(eStatus == PTBackEnd.GameSparksActivationStatus.Activated, PTBackEnd.IsLoggedIn());
	}

	[Fact]
	public void ServerSettings_OfflineWithoutCache_DefaultsAndNoBackEnd()
	{
		// With no Online.Start there is neither a server nor a cache, so GetInt returns the
		// default it is given.
		TestGame.Start();
		Assert.False(Settings().HasSettings());
		Assert.Equal(3, Settings().GetInt("Energy.Max", 3));
		Assert.False(Settings().IsUpdateAvailable());
		Assert.Equal(PTBackEnd.GameSparksActivationStatus.NotActivated, PTBackEnd.GetGameSparksActivationStatus());
		Assert.Empty(GameSparksApi.s_aSent);
	}

	[Fact]
	public void J25_BackEndFriends_ListedFromGameSparks()
	{
		Online.Start();
		// This answer is registered after Start because the request is only made by
		// RefreshFriendsList. Ann has an empty facebookId and avatar 0; Bob has facebookId 555.
		Online.s_Answers["GetFriends"] = p => Online.Dict("scriptData", Online.Dict("friends", new List<object>
		{
			Online.Dict("userId", "f1", "userName", "Ann", "facebookId", "", "progressChallenge", 2, "progressLevel", 7, "avatar", 0),
			Online.Dict("userId", "f2", "userName", "Bob", "facebookId", "555", "progressChallenge", 3),
		}));
		PTBackEnd.GetFriends().RefreshFriendsList();
		TestGame.Frames(2);
		IDictionary<string, object> request = GameSparksApi.s_aSent.Last(e => e.m_strEventKey == "GetFriends").m_dictParams;
		Assert.Equal("Me", request["displayName"]);
		// The request carries the name from the login answer and the player's highest unlocked
		// level.
		Assert.Equal(TestGame.Player().GetHighestLevelUnlocked(), request["progressChallenge"]);

		List<PTBackEndFriend> friends = PTBackEnd.GetFriends().GetFriends();
		// The local player comes first, then the friends in the order of the answer.
		Assert.Equal(new[] { "Me", "Ann", "Bob" }, friends.Select(f => f.strDisplayName));
		Assert.True(friends[0].bIsLocalPlayer);
		Assert.Equal(7, friends[1].iProgressLevel);
		Assert.NotNull(friends[1].texAvatar);
		// Ann's progressChallenge of 2 places her at scene 2. A scene with no friends gives null,
		// not an empty list.
		Assert.Equal("Ann", PTBackEnd.GetFriends().GetFriendsAtScene(2).Single().m_Friend.strDisplayName);
		Assert.Null(PTBackEnd.GetFriends().GetFriendsAtScene(1));

		// A ScoreBeaten message names a friend by id, and the pop-up shows that friend's name.
		GameSparksApi.RaiseScriptMessage(Online.Dict("extCode", "ScoreBeaten", "data", Online.Dict("friendId", "f1", "challenge", "BarnI")));
		PTBackEnd.DisplayNotificationPopups();
		TestGame.Frames(5);
		Assert.Contains("Ann", AchievementTests.PopUp());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void BackEndFriends_FacebookFriendGetsAvatar()
	{
		Online.Start();
		Online.s_Answers["GetFriends"] = p => Online.Dict("scriptData", Online.Dict("friends", new List<object> { Online.Dict("userId", "f2", "userName", "Bob", "facebookId", "555") }));
		Texture2D picture = new Texture2D(2, 2);
		// Logging in marks the player as Facebook user 42. Only Bob's picture query (id 555)
		// returns a texture.
		FB.s_LoginHandler = strScope => { FB.SetLoggedIn("42", "token"); return new FBResult("{}"); };
		FB.s_ApiHandler = call => call.m_sQuery.StartsWith("/v2.0/555/picture") ? new FBResult("{}") { Texture = picture } : new FBResult("{}");
		PTFacebook.Login(null);
		TestGame.Frames(2);
		Assert.True(PTBackEnd.IsUsingFacebook());
		PTBackEnd.GetFriends().RefreshFriendsList();
		TestGame.Frames(2);
		// Once Facebook is in use, the friends request carries the player's Facebook id.
		Assert.Equal("42", GameSparksApi.s_aSent.Last(e => e.m_strEventKey == "GetFriends").m_dictParams["facebookId"]);
		// Update is what applies the fetched picture; index 1 is Bob, after the local player.
		PTBackEnd.GetFriends().Update();
		PTBackEndFriend bob = PTBackEnd.GetFriends().GetFriends()[1];
		Assert.Same(picture, bob.texAvatar);
		Assert.False(bob.bHasDefaultAvatar);
		Assert.Empty(Host.s_aExceptions);
	}

	static void AnswerRewards(int iGold, bool bConsumeFails = false)
	{
		// One Daily tier and one pending reward, r1, worth iGold gold.
		Online.s_Answers["UpdateRewards"] = p => Online.Dict("scriptData", Online.Dict(
			"rewardTiers", Online.Dict("Daily", new List<object> { Online.Dict("percentile", 0.1, "gold", 10, "coins", 500) }),
			"pendingRewards", new List<object> { Online.Dict("id", "r1", "type", "Daily", "rank", 3, "numEntries", 40, "score", 1234, "gold", iGold, "endDate", "2026-01-01T00:00:00") }));
		// With bConsumeFails, the consume answer carries an error entry.
		Online.s_Answers["ConsumeReward"] = p => bConsumeFails ? Online.Dict("error", Online.Dict()) : Online.Dict();
	}

	[Fact]
	public void J26_BackEndRewards_ClaimedThroughThePopUp()
	{
		// AnswerRewards is passed as the callback, so the answers are in place on every restart.
		Online.Start("{}", () => AnswerRewards(25));
		int iGold = TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold);
		Online.OpenOnlineChallenges();
		Assert.Equal("RewardPopup", TestGame.Modal());
		TestGame.Tap("Claim");
		// Claiming consumes the reward by its id, and the pop-up closes.
		Assert.Equal("r1", GameSparksApi.s_aSent.Last().m_dictParams["objectId"]);
		Assert.Null(TestGame.Modal());
		Online.Restart(true);
		// The gold is checked after a restart, where the claimed 25 must appear.
		Assert.Equal(iGold + 25, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void BackEndRewards_FailedClaimKeepsThePopUpAndCreditsNothing()
	{
		Online.Start("{}", () => AnswerRewards(25, true));
		int iGold = TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold);
		Online.OpenOnlineChallenges();
		// The claim fails, so the pop-up stays, shows the failure text and credits no gold.
		TestGame.Tap("Claim");
		Assert.Equal("RewardPopup", TestGame.Modal());
		Assert.Contains(Text.Get("STR_REWARD_CLAIMFAILED"), TestGame.Shown());
		Assert.Equal(iGold, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
	}

	[Fact]
	public void BackEndRewards_EmptyRewardConsumedWithoutPopUp()
	{
		Online.Start("{}", () => AnswerRewards(0));
		Online.OpenOnlineChallenges();
		// A reward worth 0 gold is consumed without showing a pop-up.
		Assert.Null(TestGame.Modal());
		Assert.Equal("r1", GameSparksApi.s_aSent.Last(e => e.m_strEventKey == "ConsumeReward").m_dictParams["objectId"]);
	}
}
