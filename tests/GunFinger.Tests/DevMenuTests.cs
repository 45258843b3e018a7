/*
 * Tests of the dev menu, driven by taps: the challenge picker, cheats and toggles, confirmed
 * clearing, challenge search and the Facebook buttons. Open starts the game and enters the menu,
 * and Label reads the text of a named child of the DevMenu screen.
 */
using UnityEngine;
using Xunit;

public class DevMenuTests
{
	static void Open()
	{
		TestGame.Start();
		TestGame.Tap("DevMenuButtonPressed");
		Assert.Equal("DevMenu", TestGame.Screen());
	}

	static string Label(string strName)
	{
		return SceneUtil.FindChildGameObject(UIScreenManager.GetInstance().FindScreenByName("DevMenu").gameObject, strName).GetComponent<UILabel>().text;
	}

	[Fact]
	public void J05_DevMenu_PicksAChallengeAndStartsIt()
	{
		Open();
		GameDataLevel level = GameData.GetInstance().GetArea(0).GetLevel(0);
		Assert.Equal("1: " + GameData.GetInstance().GetArea(0).GetName(), Label("AreaName"));
		Assert.Equal("1: " + level.GetName(), Label("LevelName"));
		// Moving to the next area resets the level to 1; a second tap wraps back to the first
		// area.
		TestGame.Tap("NextArea");
		Assert.Equal("2: " + GameData.GetInstance().GetArea(1).GetName(), Label("AreaName"));
		Assert.Equal("1: " + GameData.GetInstance().GetArea(1).GetLevel(0).GetName(), Label("LevelName"));
		TestGame.Tap("NextArea");
		Assert.Equal("1: " + level.GetName(), Label("LevelName"));
		TestGame.Tap("NextChallenge");
		GameDataChallenge chal = level.GetChallenge(1);
		Assert.Equal("2: " + chal.GetName(), Label("ChallengeName"));
		// Going back from challenge 2 twice wraps to the level's last challenge.
		TestGame.Tap("PrevChallenge");
		TestGame.Tap("PrevChallenge");
		Assert.StartsWith(level.GetNumChallenges() + ": ", Label("ChallengeName"));
		// Two taps forward from the last challenge wrap to 1 and then reach 2, the challenge
		// started below.
		TestGame.Tap("NextChallenge");
		TestGame.Tap("NextChallenge");
		TestGame.Tap("Start");
		// Start loads the challenge's level, opens the perk select screen and makes it the current
		// challenge.
		Assert.Equal(chal.GetLevelID(), Host.s_sLoadedLevel);
		Assert.Equal("Dialog_PerkSelect", TestGame.Screen());
		Assert.Same(chal, GameData.GetInstance().GetCurrentChallenge());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void Cheats_LevelMoneyUnlockAndToggles()
	{
		Open();
		GameDataPlayer player = TestGame.Player();
		int iLevel = player.GetCurrentLevel(), iGold = player.GetCurrentCurrency(ECurrencyType.Gold);
		TestGame.Tap("LevelUp");
		TestGame.Tap("LevelUp");
		TestGame.Tap("LevelDown");
		// Two levels up and one down leave the player one level higher.
		Assert.Equal(iLevel + 1, player.GetCurrentLevel());
		TestGame.Tap("FreeMoney");
		Assert.Equal(iGold + 900, player.GetCurrentCurrency(ECurrencyType.Gold));
		TestGame.Tap("Unlock");
		Assert.True(GameData.GetInstance().FindChallengeByID("BarnIII", false).IsUnlocked());

		Assert.Equal("Invincibility: Off", Label("Label_Invincibility"));
		// Each toggle flips once: invincibility and debug rendering go from off to on, and debug
		// info and object pooling go from on to off.
		foreach (string strToggle in new[] { "ToggleInvincibility", "ToggleDebugRendering", "ToggleDebugInfo", "ToggleObjectPooling", "ToggleLoRes" })
		{
			TestGame.Tap(strToggle);
		}
		Assert.True(Globals.IsCheatEnabled() && Globals.DebugRenderingEnabled() && !Globals.DebugInfoEnabled() && !Globals.ObjectPoolingEnabled());
		Assert.Equal("Invincibility: On|Debug Rendering: On|DevMenu / FPS: Off|Object Pooling: Off",
			string.Join("|", Label("Label_Invincibility"), Label("Label_DebugRendering"), Label("Label_DebugInfo"), Label("Label_ObjectPooling")));
		// The lo-res label follows whatever state the performance manager now reports.
		Assert.Equal(PerformanceManager.GetInstance().GetLowResSceneRenderEnable() ? "LO-RES 3D: ON" : "LO-RES 3D: OFF", Label("Label_LoRes"));
		TestGame.Tap("EnergyRefill");
		Assert.Equal("RefillEnergy", TestGame.Modal());
		Assert.Empty(Host.s_aExceptions);
	}

	[Theory]
	[InlineData("OKButtonPressed", true)]
	[InlineData("CancelButtonPressed", false)]
	public void ClearSaveAndResetAchievements_OnlyWhenConfirmed(string strAnswer, bool bCleared)
	{
		Open();
		int iStartGold = TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold);
		TestGame.Player().AddCurrency(ECurrencyType.Gold, 500, false);
		((Achievement_Binary)PTAchievements.GetInstance().GetAchievement("Achievement_NewToys")).Unlock();
		TestGame.Tap("ClearSave");
		Assert.Equal("Dialog_MessageBoxLarge", TestGame.Modal());
		// The same answer is given to both prompts, clearing the save and resetting achievements.
		TestGame.Tap(strAnswer);
		TestGame.Tap("AchievementsReset");
		TestGame.Tap(strAnswer);
		// Confirming restores the starting gold and relocks the achievement; cancelling keeps
		// both.
		Assert.Equal(bCleared ? iStartGold : iStartGold + 500, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Equal(!bCleared, PTAchievements.GetInstance().GetAchievement("Achievement_NewToys").IsUnlocked());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void ChallengeSearch_FindsByIdOrNameAndUnlocks()
	{
		Open();
		GameDataChallenge chal = GameData.GetInstance().FindChallengeByID("BarnIII", false);
		UILabel input = SceneUtil.FindChildGameObject(GameObject.Find("[FrontEnd]"), "FrontEnd_DevMenu_UnlockProgression_InputBox").GetComponent<UILabel>();
		input.text = "nothing like it";
		TestGame.Tap("UnlockChallenge_Search");
		// Text that matches no challenge shows "Not found.".
		Assert.Equal("Not found.", Label("FrontEnd_DevMenu_UnlockProgression_SearchResult_Name"));
		// The challenge's name finds it too, and the result shows its id.
		input.text = chal.GetName();
		TestGame.Tap("UnlockChallenge_Search");
		Assert.Equal("BarnIII", Label("FrontEnd_DevMenu_UnlockProgression_SearchResult_ID"));
		Assert.False(chal.IsUnlocked());
		TestGame.Tap("UnlockChallenge_Unlock");
		Assert.True(chal.IsUnlocked());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void Facebook_ShareInviteAndLogout()
	{
		Open();
		FB.SetLoggedIn("42", "token");
		TestGame.Tap("FacebookShare");
		TestGame.Tap("FacebookInvite");
		TestGame.Tap("FacebookLogout");
		// Each Facebook button records exactly one call.
		Assert.Single(FB.s_aFeeds);
		Assert.Single(FB.s_aAppRequests);
		Assert.Equal(1, FB.s_iLogoutCount);
		Assert.False(PTFacebook.IsLoggedIn());
		Assert.Empty(Host.s_aExceptions);
	}
}
