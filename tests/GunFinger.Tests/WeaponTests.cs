/*
 * Walks the weapon screens as a player does. OpenShotgun unlocks BarnII, opens it from the map and
 * follows its upgrade recommendation to the shotgun's details, and TestGame.Shown supplies the
 * label text the asserts search. The tests buy the body upgrade for cash and hurry it with gold,
 * and check that nothing is bought when the gold price is declined or too high. They also buy a
 * mod with a mod point and cash, and buy a rank-locked premium pistol for gold. Most end with a
 * restart to check what was saved.
 */
using UnityEngine;
using Xunit;

public class WeaponTests
{
	static UIScreen_WeaponDetails Details()
	{
		return UIScreen_WeaponDetails.GetInstance();
	}

	static GameDataStoreUpgradeItem ShotgunBody()
	{
		return GameData.GetInstance().GetStoreData().GetWeapon("ShotgunTier1").GetUpgrade("Body");
	}

	// The recommendation on Hay Fever's details leads to the shotgun's weapon details.
	static void OpenShotgun()
	{
		TestGame.Start();
		TestGame.Player().SetNewGame(false);
		GameData.GetInstance().FindChallengeByID("BarnII", false).SetUnlocked(true);
		TestGame.Tap("StartButtonPressed");
		TestGame.Tap("BarnII");
		TestGame.Tap("UpgradeButtonPressed");
		Assert.Equal("WeaponDetails", TestGame.Screen());
	}

	static void TapUpgrade(int iButton)
	{
		TestGame.Tap("UpgradeButtons" + iButton);
	}

	[Fact]
	public void J13_WeaponDetails_BuysUpgradeForCashAndDeliversNowForGold()
	{
		OpenShotgun();
		Assert.Contains("PUMP SHOTGUN", TestGame.Shown());
		Assert.Contains("RequiredStatTitle: Mission recommendation", TestGame.Shown());
		TapUpgrade(0);
		Assert.Contains("BonusLabel: +5", TestGame.Shown());
		TestGame.Tap("BuyButton1Pressed");
		// The 1,500 price leaves the 500 cash asserted next.
		Assert.Contains("for :COIN:1,500?", TestGame.Shown());
		TestGame.Tap("YesButtonPressed");
		Assert.Equal(500, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		Assert.True(ShotgunBody().IsAwaitingDelivery());
		// The timer is just under twenty minutes, so only the 00:19:5 prefix is matched while a
		// few seconds pass.
		Assert.Contains("DeliveryTimer: 00:19:5", TestGame.Shown());
		TestGame.Tap("DeliverButtonPressed");
		Assert.Contains("for :GOLD:6?", TestGame.Shown());
		TestGame.Tap("YesButtonPressed");
		// The 6 gold named in the deliver prompt is what was taken to leave 14.
		Assert.Equal(14, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Contains("ValueLabel: 25", TestGame.Shown());
		TestGame.Restart();
		Assert.Equal(1, ShotgunBody().GetCurrentLevel());
		Assert.False(ShotgunBody().IsAwaitingDelivery());
		Assert.Empty(Host.s_aExceptions);
	}

	[Theory]
	[InlineData(20, "NoButtonPressed", null)]
	[InlineData(11, null, "GetMoreCurrency")]
	public void WeaponDetails_GoldUpgradeDeclinedOrTooDear_BuysNothing(int iGold, string strAnswer, string strModal)
	{
		OpenShotgun();
		TestGame.Player().SetCurrentCurrency(ECurrencyType.Gold, iGold);
		TapUpgrade(0);
		TestGame.Tap("BuyButton2Pressed");
		// With 20 gold the confirmation is declined; with 11 gold the game opens GetMoreCurrency
		// straight away, so no answer is tapped and that modal stays up.
		if (strAnswer != null)
		{
			TestGame.Tap(strAnswer);
		}
		Assert.Equal(strModal, TestGame.Modal());
		Assert.Equal(iGold, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Equal(0, ShotgunBody().GetCurrentLevel());
		Assert.False(ShotgunBody().IsAwaitingDelivery());
	}

	[Fact]
	public void WeaponDetails_Mod_TakesAPointAndCash()
	{
		OpenShotgun();
		TestGame.Tap("ModsButtonPressed");
		// The first mod stat row is clicked through a message, as a tap would arrive, and a few
		// frames then let the panel update.
		Details().m_aModStats[0].gameObject.SendMessage("OnClick");
		TestGame.Frames(5);
		Assert.Contains("Label: 600\n  ModDescription: Raise damage to +5%", TestGame.Shown());
		int iPoints = TestGame.Player().GetCurrentCurrency(ECurrencyType.ModPoints);
		Assert.True(iPoints > 0);
		TestGame.Tap("BuyModButtonPressed");
		// The 600 price shown for the mod comes out of the cash, leaving 1400.
		Assert.Equal(1400, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		Assert.Equal(iPoints - 1, TestGame.Player().GetCurrentCurrency(ECurrencyType.ModPoints));
		Assert.Contains("LevelLabel: 1/3", TestGame.Shown());
		TestGame.Player().SetCurrentCurrency(ECurrencyType.ModPoints, 0);
		Details().m_aModStats[0].gameObject.SendMessage("OnClick");
		TestGame.Tap("BuyModButtonPressed");
		// With no mod points, buying opens a message box and takes no cash.
		Assert.Equal("MessageBox", TestGame.Modal());
		Assert.Equal(1400, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		TestGame.Restart();
		Assert.Equal(1, GameData.GetInstance().GetStoreData().GetWeapon("ShotgunTier1").GetModStats()[0].iPoints);
	}

	// After the first mission, the weapon-mods snippet leads to the weapon select.
	[Fact]
	public void WeaponSelect_PreviewLockedThenBuyForGold()
	{
		TestGame.Start();
		TestGame.Player().SetNewGame(false);
		GameData.GetInstance().FindChallengeByID("BarnI", false).SkipChallenge();
		TestGame.Player().PlayerLevelCheat(-1);
		TestGame.Tap("StartButtonPressed");
		TestGame.Tap("ContinueButtonPressed");
		Assert.Contains("[PistolTier1]\n  Label: SERVICE PISTOL\n  [PistolTier1Premium_1]\n  Label: GOLDEN PISTOL", TestGame.Shown());
		TestGame.Tap("PistolTier1");
		Assert.Contains("WeaponName: SERVICE PISTOL\n  UpgradeDesc", TestGame.Shown());
		TestGame.Tap("Back");
		TestGame.Tap("PistolTier1Premium_1");
		// Until PlayerLevelCheat(1) below, the premium pistol only shows its gold price and the
		// rank it needs.
		Assert.Contains("Available for :GOLD:40 at rank 2", TestGame.Shown());
		TestGame.Tap("Back");
		TestGame.Player().PlayerLevelCheat(1);
		TestGame.Tap("PistolTier1Premium_1");
		TestGame.Tap("PreviewAvailablePanel");
		// At the right rank but short of gold, the preview asks for more currency; adding 15 gold
		// lets the purchase confirmation open.
		Assert.Equal("GetMoreCurrency", TestGame.Modal());
		TestGame.Tap("Escape");
		TestGame.Player().AddCurrency(ECurrencyType.Gold, 15, false);
		TestGame.Tap("PreviewAvailablePanel");
		Assert.Contains("ConfirmWeaponPurchaseTitle", TestGame.Shown());
		TestGame.Tap("BuyWeaponPressed");
		// The bought pistol is delivered over the next hour, with its timer shown beside its name.
		Assert.Contains("Label: GOLDEN PISTOL 00:59:5", TestGame.Shown());
		TestGame.Restart();
		Assert.Equal(0, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.True(GameData.GetInstance().GetStoreData().GetWeapon("PistolTier1Premium_1").IsAwaitingDelivery());
		Assert.Empty(Host.s_aExceptions);
	}
}
