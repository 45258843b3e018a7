/*
 * Tests of challenge data: results and best scores, rewards, skips and clearing the save, perk and
 * weapon rules, loading tips, the online lockout, and reward tier rows. EndChallenge fills in the
 * overall results that ScoreData holds and then ends the challenge, which reads those results. The
 * order matters: results set after OnChallengeEnded would be missed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChallengeDataTests
{
	static GameDataChallenge Chal(string strID)
	{
		return GameData.GetInstance().FindChallengeByID(strID, false);
	}

	// The mission's results as the game scores them, then its end.
	static void EndChallenge(string strID, bool bSuccess, int iScore, int iStars)
	{
		ChallengeResultsData results = ScoreData.GetInstance().GetOverallResults();
		results.m_iTotalScore = iScore;
		results.m_iNumStars = iStars;
		Chal(strID).OnChallengeEnded(bSuccess);
	}

	[Fact]
	public void J47_Challenges_EndedKeepsTheBestAndUnlocksWhatFollows()
	{
		TestGame.Start();
		// The online lockout holds until BarnIII is cleared.
		Assert.Equal(new[] { "BarnI", "BarnII", "BarnIII", "BarnOld", "StreetI", "StreetII" }, GameData.GetInstance().GetAllChallenges().Select(c => c.GetID()));
		Assert.True(GameDataPlayer.IsLockedOut(EPlayerLockouts.OnlineChallenges));
		EndChallenge("BarnIII", true, 3000, 2);
		EndChallenge("BarnIII", true, 1000, 1);
		EndChallenge("BarnIII", false, 9000, 3);
		// The best run is kept: 3000 and 2 stars beat 1000 and 1 star, and the failed 9000 with 3
		// stars is ignored.
		Assert.Equal(3000, Chal("BarnIII").GetBestScore());
		Assert.Equal(2, Chal("BarnIII").GetBestStars());
		Assert.True(((Achievement_Binary)PTAchievements.GetInstance().GetAchievement("Achievement_BarnStormer")).IsUnlocked());
		Assert.False(GameDataPlayer.IsLockedOut(EPlayerLockouts.OnlineChallenges));
		Assert.Equal("OnlineChallenges_NeverPlayed", GameData.GetInstance().GetNextDialogSnippet().GetID());
		GameData.GetInstance().Save();
		TestGame.Restart();
		Assert.Equal(3000, Chal("BarnIII").GetBestScore());
		Assert.True(Chal("StreetI").IsUnlocked());
		// BarnOld, looked up with the flag true, stays locked after the restart.
		Assert.False(GameData.GetInstance().FindChallengeByID("BarnOld", true).IsUnlocked());
		Assert.False(GameDataPlayer.IsLockedOut(EPlayerLockouts.OnlineChallenges));
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void Rewards_StarsEarnedSpecialAgentAndEndless()
	{
		TestGame.Start();
		Assert.Equal(500 + 300, Chal("BarnI").GetAvailableReward());
		EndChallenge("BarnI", true, 1000, 1);
		// The stars part of the reward falls from 300 to 200 after a one-star result.
		Assert.Equal(500 + 200, Chal("BarnI").GetAvailableReward());
		GameDataChallenge daily = GameData.GetInstance().GetDailyData().GetChallenge();
		Assert.Equal(1000, daily.GetCompletionReward());
		GameData.GetInstance().PurchaseMade("Gold_0", false);
		// After the purchase, each figure is 1.25 times the earlier one: 500 becomes 625, 200
		// becomes 250 and 1000 becomes 1250.
		Assert.Equal(625 + 250, Chal("BarnI").GetAvailableReward());
		Assert.Equal(1250, daily.GetCompletionReward());
		int iCash = TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash);
		Chal("BarnI").SkipChallenge();
		// The skip pays 625 + 375, which is 1.25 × (500 + 300).
		Assert.Equal(iCash + 625 + 375, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
	}

	[Fact]
	public void Skip_ThenClearSave_ResetsProgress()
	{
		TestGame.Start();
		int iResets = 0;
		// The callback counts how often BarnII's progress is reset.
		Chal("BarnII").SetResetProgressCallback(() => iResets++);
		Chal("BarnI").SkipChallenge();
		Assert.Equal(3, Chal("BarnI").GetBestStars());
		Assert.Equal(2800, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		Assert.True(Chal("BarnII").IsUnlocked());
		GameData.GetInstance().ClearSave();
		// Clearing the save calls the reset callback once, zeroes the stars and relocks BarnII,
		// while BarnI stays open.
		Assert.Equal(1, iResets);
		Assert.Equal(0, Chal("BarnI").GetBestStars());
		Assert.True(Chal("BarnI").IsUnlocked());
		Assert.False(Chal("BarnII").IsUnlocked());
	}

	[Fact]
	public void PerkRestrictionsAndRequirements()
	{
		TestGame.Start();
		Assert.False(Chal("BarnIII").IsPerkAllowed(EPerk.Grenades));
		Assert.True(Chal("BarnIII").IsPerkAllowed(EPerk.EnergyDrinks));
		Assert.True(Chal("BarnI").IsPerkAllowed(EPerk.Grenades));
		Assert.True(Chal("StreetII").CheckWeaponRequirements().IsPerk());
		Assert.Null(Chal("BarnI").CheckWeaponRequirements());
		// BarnIII requires a pistol-class weapon that the starting player does not meet.
		GameDataWeaponRequirement req = Chal("BarnIII").CheckWeaponRequirements();
		Assert.True(req.IsRequired());
		Assert.Equal(EWeaponClass.Pistol, req.GetClass());
		GameDataStore store = GameData.GetInstance().GetStoreData();
		GameDataStoreUpgradeItem body = store.GetWeapon("PistolTier1").GetUpgrade("Body");
		TestGame.Player().AddCurrency(ECurrencyType.Cash, 10000, false);
		TestGame.Player().AddCurrency(ECurrencyType.Gold, 100, false);
		// Each pass buys the pistol body upgrade for cash and delivers it at once for gold. Two
		// passes, followed by a refresh of the weapon stats, meet the requirement.
		for (int i = 0; i < 2; i++)
		{
			Assert.True(store.PurchaseItem(body, ECurrencyType.Cash));
			Assert.True(store.DeliverItemNow(body, ECurrencyType.Gold));
		}
		TestGame.Player().RefreshWeaponStats();
		Assert.Null(Chal("BarnIII").CheckWeaponRequirements());
	}

	[Fact]
	public void J48_LoadingTips_FollowTheirConditionsAndWeighLessOnceShown()
	{
		TestGame.Start();
		LoadingTip[] aTips =
		{
			new LoadingTip("STR_TIP_FIRSTBARN", "Sarge", 5.0f, ETipTrigger.EnterLevelFirstTime, ETipTiming.Loading, "BarnI"),
			new LoadingTip("STR_TIP_UPGRADES", "Doc", 2.0f, ETipTrigger.AfterChallengeComplete, ETipTiming.ChallengeEnd, "BarnI"),
			new LoadingTip("STR_TIP_ENERGY", "Doc", 2.0f, ETipTrigger.EnergyLow, ETipTiming.Loading, ""),
			new LoadingTip("STR_TIP_FACEBOOK", "Sarge", 1.0f, ETipTrigger.FacebookNotConnected, ETipTiming.Loading, ""),
		};
		// At first, only the first-visit tip and the Facebook tip apply.
		Assert.Equal(new[] { true, false, false, true }, aTips.Select(t => t.CheckConditions(Chal("BarnI"))));
		Chal("BarnI").SkipChallenge();
		// The skip, the energy use and the Facebook login flip the conditions of all four tips.
		GameData.GetInstance().GetEnergy().UseEnergy(4);
		FB.s_LoginHandler = strScope => { FB.SetLoggedIn("1", "token"); return new FBResult("{}"); };
		PTFacebook.Login(null);
		Assert.Equal(new[] { false, true, true, false }, aTips.Select(t => t.CheckConditions(Chal("BarnI"))));
		aTips[0].MarkAsSeen();
		// A tip just seen weighs 0. After one other tip it weighs 1.0, not its base weight of 5.0.
		Assert.Equal(0.0f, aTips[0].GetRandomWeight());
		aTips[0].IncrementTipsSinceSeen();
		Assert.Equal(1.0f, aTips[0].GetRandomWeight(), 3);
	}

	[Fact]
	public void PlayerLockout_LiftedByPlayingTheChallengeOrTheCheat()
	{
		TestGame.Start();
		Globals.SetNextLevel(Chal("BarnIII"));
		// The failed run lifts the lockout for this session because BarnIII was the level set with
		// SetNextLevel.
		EndChallenge("BarnIII", false, 0, 0);
		Assert.False(GameDataPlayer.IsLockedOut(EPlayerLockouts.OnlineChallenges));
		TestGame.Restart();
		// The lift does not survive a restart; only UnlockAll lifts it again.
		Assert.True(GameDataPlayer.IsLockedOut(EPlayerLockouts.OnlineChallenges));
		GameData.GetInstance().UnlockAll();
		Assert.False(GameDataPlayer.IsLockedOut(EPlayerLockouts.OnlineChallenges));
	}

	[Fact]
	public void RewardTierRows_ShowEachTiersRewardsAndRank()
	{
		TestGame.Start();
		// Percentiles are cumulative, so tier 3 (100) after tier 2 (40) covers the bottom 100 − 40
		// = 60%.
		List<GameDataRewardTier> tiers = new List<GameDataRewardTier>
		{
			new GameDataRewardTier { fPercentile = 10, iGold = 10, iCoins = 5000 },
			new GameDataRewardTier { fPercentile = 40, iMods = 1 },
			new GameDataRewardTier { fPercentile = 100, iCoins = 500 },
		};
		GameObject obj = new GameObject("RewardTierRow");
		PTRewardTierRow row = obj.AddComponent<PTRewardTierRow>();
		row.m_aValueLabels = new[] { Label(obj), Label(obj), Label(obj) };
		row.m_DescLabel = Label(obj);
		row.m_TierLabel = Label(obj);
		row.m_RowBox = Label(obj);
		row.m_HighlightCol = Color.yellow;
		row.Show(tiers, 0, true);
		// Only rewards above zero get an active label, with coins before gold. The highlight flag
		// colours the row box.
		Assert.Equal(new[] { ":COIN:5,000", ":GOLD:10" }, row.m_aValueLabels.Where(l => l.gameObject.activeSelf).Select(l => l.text));
		Assert.Equal("Top 10%", row.m_DescLabel.text);
		Assert.Equal("Tier 1", row.m_TierLabel.text);
		Assert.Equal(Color.yellow, row.m_RowBox.color);
		row.Show(tiers, 2);
		Assert.Equal(new[] { ":COIN:500" }, row.m_aValueLabels.Where(l => l.gameObject.activeSelf).Select(l => l.text));
		Assert.Equal("Bottom 60%", row.m_DescLabel.text);
		Assert.Equal("Tier 3", row.m_TierLabel.text);
	}

	static UILabel Label(GameObject parent)
	{
		// Each label is a child of the row's object.
		GameObject obj = new GameObject("Label");
		obj.transform.parent = parent.transform;
		return obj.AddComponent<UILabel>();
	}
}
