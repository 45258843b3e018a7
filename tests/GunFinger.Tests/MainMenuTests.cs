/*
 * Checks the main menu's routing and start-up behaviour: where Start leads, the Options and
 * DevMenu buttons, the hardware back exit prompt, the out-of-date save bonus, the first deal's
 * saved expiry, and the More Games button that depends on being online. Restarts prove a result
 * was written to the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	static GameObject DevMenuButton()
	{
		return SceneUtil.FindChildGameObject(UIScreenManager.GetInstance().FindScreenByName("MainMenu").gameObject, "DevMenuButton");
	}

	[Fact]
	public void J03_MainMenu_StartOnNewGameLaunchesFirstMission()
	{
		TestGame.Start();
		Assert.True(DevMenuButton().activeSelf);
		// As in a release build: no debug info.
		Globals.SetDebugInfoEnabled(false);
		GameDataChallenge first = GameData.GetInstance().GetCurrentChallenge();
		TestGame.Tap("StartButtonPressed");
		// A new game with debug info off skips the map. It loads the first challenge's level,
		// shows the perk select, makes the map the first front-end screen and marks the player as
		// no longer new.
		Assert.Equal(first.GetLevelID(), Host.s_sLoadedLevel);
		Assert.Equal("Dialog_PerkSelect", TestGame.Screen());
		Assert.Equal("ChallengeMap", Globals.GetFirstFrontEndScreen());
		Assert.False(TestGame.Player().IsNewGame());
		Assert.Empty(Host.s_aExceptions);
	}

	[Theory]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void Start_ReturningPlayerOrDebugInfo_OpensMap(bool bNewGame, bool bDebugInfo)
	{
		TestGame.Start();
		TestGame.Player().SetNewGame(bNewGame);
		Globals.SetDebugInfoEnabled(bDebugInfo);
		// A returning player or debug info on opens the map instead and loads no level.
		TestGame.Tap("StartButtonPressed");
		Assert.Equal("ChallengeMap", TestGame.Screen());
		Assert.Equal("", Host.s_sLoadedLevel);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void OptionsAndDevMenuButtons_OpenTheirScreens_DevButtonShownWithDebugInfo()
	{
		TestGame.Start();
		Assert.True(DevMenuButton().activeSelf);
		TestGame.Tap("OptionsButtonPressed");
		Assert.Equal("Options", TestGame.Screen());
		TestGame.Tap("Back");
		TestGame.Tap("DevMenuButtonPressed");
		Assert.Equal("DevMenu", TestGame.Screen());
		// Turning debug info off in the dev menu hides the DevMenu button on the main menu.
		TestGame.Tap("ToggleDebugInfo");
		TestGame.Tap("Back");
		Assert.False(DevMenuButton().activeSelf);
		Assert.Empty(Host.s_aExceptions);
	}

	[Theory]
	[InlineData("YesButtonPressed", true)]
	[InlineData("NoButtonPressed", false)]
	public void HardwareBack_AsksToExit_YesQuits(string strAnswer, bool bQuits)
	{
		TestGame.Start();
		TestGame.Tap("Escape");
		Assert.Equal("MessageBox", TestGame.Modal());
		// The prompt title is STR_EXITCONFIRMTITLE in upper case; only Yes sets Host.s_bQuit.
		Assert.Contains(Text.Get("STR_EXITCONFIRMTITLE").ToUpper(), TestGame.Shown());
		TestGame.Tap(strAnswer);
		Assert.Null(TestGame.Modal());
		Assert.Equal(bQuits, Host.s_bQuit);
	}

	[Fact]
	public void OutOfDateSave_AwardsCoinsAndGoldOnceAndSaves()
	{
		TestGame.Start();
		// Marking the save as version 1 makes the next start show the large box. OK awards 15000
		// cash and 2 gold. The second restart shows no box, so the award happens once.
		GameData.SaveInt("SaveVer", 1);
		GameData.ConfirmSave();
		TestGame.Restart();
		Assert.Equal("Dialog_MessageBoxLarge", TestGame.Modal());
		int iCash = TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash);
		int iGold = TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold);
		TestGame.Tap("OKButtonPressed");
		TestGame.Restart();
		Assert.Null(TestGame.Modal());
		Assert.Equal(iCash + 15000, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		Assert.Equal(iGold + 2, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void FirstDeal_UnlocksOnFirstVisitAndIsSaved()
	{
		TestGame.Start();
		System.DateTime dtExpiry, dtExpiryAfterRestart;
		// Deal_1 has an expiry from the first start; the same expiry after restart shows it was
		// loaded rather than set again.
		Assert.True(((IAPDealItem)PTInAppPurchasing.GetIAPItem("Deal_1")).GetExpiryTime(out dtExpiry));
		TestGame.Restart();
		IAPDealItem deal = (IAPDealItem)PTInAppPurchasing.GetIAPItem("Deal_1");
		deal.GetExpiryTime(out dtExpiryAfterRestart);
		Assert.Equal(dtExpiry, dtExpiryAfterRestart);
		Assert.Same(deal, PTInAppPurchasing.GetAvailableDeal());
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MoreGames_ShownAfterLoginAndReload_OpensOfferWall(bool bOnline)
	{
		if (bOnline)
		{
			// The config turns the offer wall on; without it the More Games button stays hidden
			// and a click makes no request.
			Online.Start("{\"OfferWall.Active\":true}");
		}
		else
		{
			TestGame.Start();
		}
		TestGame.Reload();
		GameObject button = ((UIScreen_MainMenu)UIScreenManager.GetInstance().GetCurrentScreen()).m_MoreGamesButton;
		Assert.Equal(bOnline, button.activeInHierarchy);
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		Assert.Equal(bOnline ? "me" : null, Supersonic.s_aOfferWallRequests.SingleOrDefault()?.m_sUserId);
		Assert.Empty(Host.s_aExceptions);
	}
}
