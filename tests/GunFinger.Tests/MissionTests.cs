/*
 * Checks the way from the challenge map into a mission, and the co-op priority missions. OpenMap
 * starts a returning player on the map with debug info off and any named challenges unlocked.
 * PlayToPerkSelect taps Play and expects the Barn scene loaded, with gameplay paused behind the
 * perk select. OpenScan answers the server's GetCoopChallenge call and opens the Scan dialog. The
 * money and energy figures assume a fresh game's 2000 cash and 5 energy.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	static Energy Energy()
	{
		return GameData.GetInstance().GetEnergy();
	}

	static void OpenMap(params string[] aUnlocked)
	{
		TestGame.Start();
		// As in a release build: missions cost energy.
		Globals.SetDebugInfoEnabled(false);
		TestGame.Player().SetNewGame(false);
		foreach (string strChallenge in aUnlocked)
		{
			GameData.GetInstance().FindChallengeByID(strChallenge, false).SetUnlocked(true);
		}
		TestGame.Tap("StartButtonPressed");
	}

	// Play on a mission's details: the host loads the mission scene, whose intro waits behind the perk select.
	public static HUD PlayToPerkSelect(string strChallenge)
	{
		// A null challenge taps Play on whatever details screen is already open.
		if (strChallenge != null)
		{
			TestGame.Tap(strChallenge);
		}
		TestGame.Tap("PlayButtonPressed");
		Assert.Equal("Barn", Host.s_sLoadedLevel);
		Assert.Equal("Dialog_PerkSelect", TestGame.Screen());
		Assert.True(Gameplay.GetInstance().IsPaused());
		return Gameplay.GetInstance().GetHUD();
	}

	[Fact]
	public void J14_PerkSelect_SelectsUpToTheLimitAndStartsTheMission()
	{
		OpenMap();
		HUD hud = PlayToPerkSelect("BarnI");
		Assert.Contains("NameLabel: GRENADES\n  Label: 300\n  Quantity: x2", TestGame.Shown());
		TestGame.Tap("PerkItem1");
		TestGame.Tap("PerkItem2");
		// Two perks is the limit: with two selected the third item refuses taps, and deselecting
		// one lets it be picked.
		Assert.Equal("PerkItem3 is disabled: it takes no tap", FrontEndScene.Tap("PerkItem3"));
		Assert.Contains("SelectedPerkCount: 2/2 selected", TestGame.Shown());
		TestGame.Tap("PerkItem1");
		Assert.Contains("SelectedPerkCount: 1/2 selected", TestGame.Shown());
		TestGame.Tap("PerkItem3");
		Assert.Contains("SelectedPerkCount: 2/2 selected", TestGame.Shown());
		TestGame.Tap("Button_LetsGo");
		Assert.Null(TestGame.Screen());
		Assert.False(Gameplay.GetInstance().IsPaused());
		// Let's Go spends one energy and the prices of the selected perks, 300 and 150, leaving
		// 1550 cash. Energy drinks, deselected, give 0.
		Assert.Equal(4, Energy().GetCurrentEnergy());
		Assert.Equal(2000 - 300 - 150, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		Assert.Equal(new[] { 0, 2, 1 }, new[] { EPerk.EnergyDrinks, EPerk.Grenades, EPerk.CoinMagnet }.Select(e => hud.GetPerkCount(e)));
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void PerkSelect_Back_AbandonsWithoutSpending()
	{
		OpenMap();
		PlayToPerkSelect("BarnI");
		TestGame.Tap("PerkItem1");
		// Back before Let's Go reloads FrontEnd and removes Gameplay, leaving energy, cash and the
		// tapped perk unspent.
		TestGame.Tap("Back");
		Assert.Equal("FrontEnd", Host.s_sLoadedLevel);
		Assert.Equal("ChallengeMap", TestGame.Screen());
		Assert.Null(Gameplay.GetInstance());
		Assert.Equal(5, Energy().GetCurrentEnergy());
		Assert.Equal(2000, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		Assert.False(GameData.GetInstance().GetPerkData().IsEquipped(EPerk.EnergyDrinks));
	}

	[Fact]
	public void PerkSelect_BannedPerk_CannotBeSelected()
	{
		OpenMap("BarnIII");
		PlayToPerkSelect("BarnIII");
		PerkPanel grenades = UIScreen_Dialog_PerkSelect.GetInstance().GetComponentsInChildren<PerkPanel>()[1];
		Assert.Contains("GRENADES", grenades.NameLabel.text);
		// In BarnIII the grenades panel shows the not-allowed overlay and hides its select button.
		Assert.True(grenades.NotAllowedPanel.activeSelf);
		Assert.False(grenades.SelectButton.activeSelf);
		Assert.Contains("SelectedPerkCount: 0/2 selected", TestGame.Shown());
	}

	[Fact]
	public void J15_ChallengeDetails_ShowsTheMissionAndPlays()
	{
		OpenMap();
		TestGame.Tap("BarnI");
		Assert.Equal("ChallengeDetails", TestGame.Screen());
		string strShown = TestGame.Shown();
		Assert.Contains("NameLabel: Scene 1: RUDE AWAKENING", strShown);
		Assert.Contains("DetailsLabel: Kill 10 zombies", strShown);
		Assert.Contains("BestScoreLabel: -", strShown);
		Assert.Contains("Label: 800", strShown);
		Assert.Contains("StaminaRequired: :NRG:x1", strShown);
		TestGame.Tap("PlayButtonPressed");
		Assert.Equal("Dialog_PerkSelect", TestGame.Screen());
		Assert.Equal("BarnI", Globals.GetNextLevel().GetID());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void ChallengeDetails_PlayWithoutEnoughEnergy_OffersRefill()
	{
		OpenMap();
		// With all 5 energy spent, Play stays on the details, opens the refill and sets no next
		// level.
		Energy().UseEnergy(5);
		TestGame.Tap("BarnI");
		TestGame.Tap("PlayButtonPressed");
		Assert.Equal("ChallengeDetails", TestGame.Screen());
		Assert.Equal("RefillEnergy", TestGame.Modal());
		Assert.Null(Globals.GetNextLevel());
	}

	[Fact]
	public void ChallengeDetails_Requirement_UpgradeJumpsToTheWeapon()
	{
		OpenMap("BarnIII");
		TestGame.Tap("BarnIII");
		Assert.Contains("RequiredText: Required: Pistol", TestGame.Shown());
		TestGame.Tap("UpgradeButtonPressed");
		Assert.Equal("WeaponDetails", TestGame.Screen());
		Assert.Contains("RequiredStatTitle: Mission requirement", TestGame.Shown());
		Assert.Equal("PistolTier1", UIScreen_WeaponDetails.GetInstance().GetSelectedWeapon().GetID());
	}

	[Fact]
	public void ChallengeDetails_CheatSkip_CompletesAndUnlocksTheNext()
	{
		OpenMap();
		Globals.SetDebugInfoEnabled(true);
		TestGame.Tap("BarnI");
		// With debug info on the mission costs no energy. The cheat gives 3 stars, a best score of
		// 2000 and the 800 cash reward (2000 to 2800), and unlocks BarnII.
		Assert.Contains("StaminaRequired: :NRG:x0", TestGame.Shown());
		TestGame.Tap("CheatButtonPressed");
		TestGame.Frames(60);
		Assert.Equal("Interstitial", TestGame.Screen());
		Assert.Equal(3, GameData.GetInstance().FindChallengeByID("BarnI", false).GetBestStars());
		TestGame.Restart();
		Assert.Equal(2800, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		Assert.True(GameData.GetInstance().FindChallengeByID("BarnII", false).IsUnlocked());
		Assert.Equal(2000, GameData.GetInstance().FindChallengeByID("BarnI", false).GetBestScore());
	}

	// The co-op challenge's Scan; the co-op runs from 11:00 to 13:00, server time.
	static void OpenScan()
	{
		Online.Start("{}", () => Online.s_Answers["GetCoopChallenge"] = p => Online.Dict("scriptData", Online.Dict("coopChallenge", Online.Dict(
			"description", "STR_COOP_DESC_KILLS", "target", 1000, "progress", 250, "start", "2026-01-01T11:00:00", "end", "2026-01-01T13:00:00"))));
		GameData.GetInstance().FindChallengeByID("BarnII", false).SetUnlocked(true);
		GameData.GetInstance().FindChallengeByID("StreetI", false).SetUnlocked(true);
		Online.OpenOnlineChallenges();
		TestGame.Tap("OnlineChallengePanel_CoopChallenge");
		TestGame.Tap("ScanButtonPressed");
		Assert.Equal("ScanForPriorityMissions", TestGame.Modal());
	}

	[Fact]
	public void J17_PriorityMissionsScan_PaysGoldAndListsTheSpawnedMissions()
	{
		OpenScan();
		// The scan costs 5 gold and the next free mission is just under 4 hours off. Back during
		// scanning leaves the dialog up. After 120 frames it reports three missions, and they
		// persist through a restart.
		Assert.Contains("ScanButtonText: Scan now :GOLD:5", TestGame.Shown());
		Assert.Contains("NextMissionTimer: 03:59:5", TestGame.Shown());
		TestGame.Tap("ScanButton");
		Assert.Equal(20, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Contains("ScanningLabel: Scanning...", TestGame.Shown());
		TestGame.Tap("Back");
		TestGame.Frames(120);
		Assert.Equal("ScanForPriorityMissions", TestGame.Modal());
		Assert.Contains("ScanningLabel: Done", TestGame.Shown());
		// Split gives one more piece than there are matches, hence the minus one.
		Assert.Equal(3, TestGame.Shown().Split("NameLabel: '").Length - 1);
		TestGame.Tap("OKButton");
		Assert.Null(TestGame.Modal());
		Assert.Contains("DescriptionLabel: Together, kill 1000 zombies!\n  GlobalProgressLabel: 250 / 1,000", TestGame.Shown());
		Assert.Equal(3, TestGame.Shown().Split("Label: '").Length - 1);
		TestGame.Tap(GameData.GetInstance().GetPriorityMissions()[0].GetID());
		Assert.Equal("ChallengeDetails", TestGame.Screen());
		TestGame.Restart();
		Assert.Equal(3, GameData.GetInstance().GetPriorityMissions().Count);
		Assert.Equal(20, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void PriorityMissionsScan_TooLittleGold_PromptsAndKeepsTheMissions()
	{
		OpenScan();
		// With one mission already spawned and 4 gold, one short of the price, Scan opens the
		// get-more-currency dialog and keeps the gold and the mission.
		GameData.GetInstance().GetCoopData().SpawnPriorityMissions(1);
		TestGame.Player().SetCurrentCurrency(ECurrencyType.Gold, 4);
		TestGame.Tap("ScanButtonPressed");
		Assert.Equal("GetMoreCurrency", TestGame.Modal());
		Assert.Equal(4, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Single(GameData.GetInstance().GetPriorityMissions());
	}

	[Fact]
	public void PriorityMissions_OneComesWhenTheTimerRunsOut()
	{
		OpenScan();
		Assert.Empty(GameData.GetInstance().GetPriorityMissions());
		GameData.GetInstance().Save();
		// the save as written just over 4 hours ago
		GameData.SaveString("Coop.NextPriorityMissionTime", System.DateTime.UtcNow.AddMinutes(-1).ToBinary().ToString());
		GameData.ConfirmSave();
		TestGame.Restart();
		// A next-mission time in the past brings one mission on restart, and the timer starts
		// again just under 4 hours.
		Assert.InRange(GameData.GetInstance().GetCoopData().GetTimeToNextPriorityMission().TotalMinutes, 237, 240);
		Assert.Single(GameData.GetInstance().GetPriorityMissions());
	}
}
