/*
 * Shop drives the shop screens for the tests: it fills GoogleIAB's catalogue from the game's own
 * IAP items, walks from the main menu to ShopSelect, and finds, reads and taps panels by child
 * index. ShopTests then checks the ShopSelect layout with and without the deal, the offer wall,
 * the deal's countdown and one-time purchase, and the GetMoreCurrency dialog that opens when the
 * player is short. Panel indices shift down once the deal has expired, and AgeDeal sets that up by
 * writing an older unlock time into the save. NoExceptions puts every recorded exception into its
 * failure message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop's way in: the store's catalogue, the shop screens' panels and the player's presses on them.
static class Shop
{
	/// <summary>
	/// Thirteen game IDs; OpenStore looks each one up with PTInAppPurchasing.GetIAPItem to get its
	/// store ID.
	/// </summary>
	static readonly string[] s_aProducts = { "Gold_0", "Gold_1", "Gold_2", "Gold_3", "Gold_4", "Gold_5", "Coins_0", "Coins_1", "Coins_2", "Coins_3", "Coins_4", "Coins_5", "Deal_1" };

	// Google Play answers with every product of the game; a few frames later the game has its product data.
	public static void OpenStore(string strPrice = "£0.79")
	{
		// Each title is the game ID with spaces for underscores plus the game name, so Gold_2
		// becomes "Gold 2 (Gun Finger)"; every product gets the same price.
		GoogleIAB.s_aCatalogue = s_aProducts.Select(id => PTInAppPurchasing.GetIAPItem(id)).Select(item => new GoogleSkuInfo { productId = item.StoreConnectID, title = item.GameID.Replace('_', ' ') + " (Gun Finger)", price = strPrice, priceCurrencyCode = "GBP", priceAmountMicros = 790000 }).ToList();
		TestGame.Frames(5);
	}

	public static void GoOffline()
	{
		// The game gets 100 frames to see that reachability is now NotReachable.
		Application.internetReachability = NetworkReachability.NotReachable;
		TestGame.Frames(100);
	}

	// From the main menu through the challenge map to the shop.
	public static void Enter()
	{
		TestGame.Player().SetNewGame(false);
		TestGame.Tap("StartButtonPressed");
		TestGame.Tap("GotoShop");
		Assert.Equal("ShopSelect", TestGame.Screen());
	}

	public static GameObject Panel(int iPanel)
	{
		UIScreen_PanelBase screen = (UIScreen_PanelBase)UIScreenManager.GetInstance().GetCurrentScreen();
		// The index is a child index under m_PanelParent, and GetChild counts inactive children
		// too, so hidden panels keep their place.
		return screen.m_PanelParent.transform.GetChild(iPanel).gameObject;
	}

	public static string Labels(int iPanel)
	{
		// GetComponentsInChildren is called without includeInactive, so labels on inactive objects
		// are left out; empty texts are dropped as well.
		return string.Join("|", Panel(iPanel).GetComponentsInChildren<UILabel>().Select(l => l.text).Where(s => !string.IsNullOrEmpty(s)));
	}

	// A tap on the panel: the touch reaches its image button.
	public static void Tap(int iPanel)
	{
		// Tap names are one-based, so panel 0 is tapped as Panel1.
		TestGame.Tap("Panel" + (iPanel + 1));
	}

	// The panel's image button calls this on the panel.
	public static void Press(int iPanel, string strFunction)
	{
		// SendMessage calls the named method on the panel's components, and 45 frames then let the
		// result show.
		Panel(iPanel).SendMessage(strFunction);
		TestGame.Frames(45);
	}

	public static int Gold()
	{
		return TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold);
	}

	public static void NoExceptions()
	{
		Assert.True(Host.s_aExceptions.Count == 0, string.Join("\n", Host.s_aExceptions));
	}
}

public class ShopTests
{
	[Fact]
	public void J07_ShopSelect_ShowsDealThenShopsAndOpensThem()
	{
		TestGame.Start();
		Shop.OpenStore();
		Shop.Enter();
		// With the deal live, panel 0 is the deal, 1 the gold shop, 2 the coin shop, and panel 3
		// is hidden.
		Assert.Contains("DEAL 1", Shop.Labels(0));
		Assert.Contains("GOLD SHOP", Shop.Labels(1));
		Assert.Contains("COIN SHOP", Shop.Labels(2));
		Assert.False(Shop.Panel(3).activeSelf);
		UIScreen_ShopSelect select = (UIScreen_ShopSelect)UIScreenManager.GetInstance().GetCurrentScreen();
		Assert.True(select.m_ShopBar.gameObject.activeSelf);

		Shop.Tap(1);
		Assert.Equal("GoldShop", TestGame.Screen());
		TestGame.Tap("Back");
		Assert.Equal("ShopSelect", TestGame.Screen());
		// EnergyRefill opens a modal over ShopSelect; two Backs then return to ChallengeMap, where
		// the shop bar must be hidden.
		TestGame.Tap("EnergyRefill");
		Assert.Equal("RefillEnergy", TestGame.Modal());
		TestGame.Tap("Back");
		TestGame.Tap("Back");
		Assert.Equal("ChallengeMap", TestGame.Screen());
		Assert.False(select.m_ShopBar.gameObject.activeSelf);
		Shop.NoExceptions();
	}

	[Fact]
	public void J07_ShopSelect_OffersFreeGoldWallAfterLoginAndReload()
	{
		// The login brings a config with OfferWall.Active set, and the game is reloaded before the
		// store opens.
		Online.Start("{\"OfferWall.Active\":true}");
		TestGame.Reload();
		Shop.OpenStore();
		Shop.Enter();
		Assert.Contains("FREE GOLD", Shop.Labels(3));
		Shop.Tap(3);
		// Exactly one offer wall request is expected, and it must carry the logged-in user ID me.
		Assert.Equal("me", Assert.Single(Supersonic.s_aOfferWallRequests).m_sUserId);
		Shop.NoExceptions();
	}

	[Fact]
	public void J07_ShopSelect_WithoutDealShowsTheShopsFirst()
	{
		TestGame.Start();
		// A fresh deal's countdown starts at 23:59, so at 25 hours old it has expired: the shops
		// move up to panels 0 and 1 and panel 2 is hidden.
		AgeDeal(25);
		Shop.OpenStore();
		Shop.Enter();
		Assert.Contains("GOLD SHOP", Shop.Labels(0));
		Assert.Contains("COIN SHOP", Shop.Labels(1));
		Assert.False(Shop.Panel(2).activeSelf);
		Shop.Tap(1);
		Assert.Equal("CoinShop", TestGame.Screen());
		Shop.NoExceptions();
	}

	// The deal as unlocked some hours ago: the player's clock moved on while the game was closed.
	static void AgeDeal(int iHours)
	{
		// The unlock time is saved as DateTime.ToBinary text under the deal's key and confirmed,
		// and the restart makes the game load it.
		GameData.SaveString("IAPDeal.Deal_1.unlockTime", DateTime.Now.AddHours(-iHours).ToBinary().ToString());
		GameData.ConfirmSave();
		TestGame.Restart();
	}

	[Fact]
	public void J09_Deal_RunsADayAndIsBoughtOnce()
	{
		TestGame.Start();
		Shop.OpenStore();
		Shop.Enter();
		ShopDealPanel deal = Shop.Panel(0).GetComponent<ShopDealPanel>();
		// A fresh deal shows 23:59 under a green colour tag, and its price is prefixed ONLY.
		Assert.StartsWith("[00FF00]23:59:", deal.m_ExpiryTimeLabel.text);
		Assert.Equal("ONLY £0.79", deal.m_DealPrice.text);

		int iGold = Shop.Gold();
		int iCoins = TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash);
		GoogleIAB.s_bNextPurchasePays = true;
		// The second tap, made after the deal is bought, sends no new request, and the deal is
		// never consumed.
		Shop.Tap(0);
		Shop.Tap(0);
		Assert.Equal(new[] { "gunfinger_pack_1" }, GoogleIAB.s_aPurchaseRequests);
		Assert.Empty(GoogleIAB.s_aConsumed);
		TestGame.Restart();
		// After a restart the deal is gone and its contents stay granted: three premium weapons,
		// 30 gold, 15000 coins and special agent status.
		Assert.Null(PTInAppPurchasing.GetAvailableDeal());
		Assert.All(new[] { "PistolTier1Premium_1", "ShotgunTier1Premium_1", "MachineGunTier1Premium_1" }, strID => Assert.True(GameData.GetInstance().GetStoreData().GetWeapon(strID).IsOwned()));
		Assert.Equal(iGold + 30, Shop.Gold());
		Assert.Equal(iCoins + 15000, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		Assert.True(GameData.GetInstance().IsSpecialAgent());
		Shop.NoExceptions();
	}

	[Theory]
	[InlineData(17, "[00FF00]06:")]
	[InlineData(19, "[FF0000]04:")]
	public void J09_Deal_CountdownTurnsRedUnderSixHours(int iHoursAgo, string strLabel)
	{
		TestGame.Start();
		AgeDeal(iHoursAgo);
		Shop.OpenStore();
		Shop.Enter();
		Assert.StartsWith(strLabel, Shop.Panel(0).GetComponent<ShopDealPanel>().m_ExpiryTimeLabel.text);
	}

	// Short of gold for an energy refill, or of coins for the shotgun's body upgrade.
	static void PromptForMore(ECurrencyType eCurrency)
	{
		TestGame.Player().SetNewGame(false);
		// Taking away the current amount leaves the player with none of that currency.
		TestGame.Player().DecrementCurrentCurrency(eCurrency, TestGame.Player().GetCurrentCurrency(eCurrency));
		GameData.GetInstance().FindChallengeByID("BarnII", false).SetUnlocked(true);
		TestGame.Tap("StartButtonPressed");
		if (eCurrency == ECurrencyType.Gold)
		{
			// One energy is used so a refill can be bought; with no gold the Buy tap must open
			// GetMoreCurrency.
			GameData.GetInstance().GetEnergy().UseEnergy(1);
			TestGame.Tap("EnergyRefill");
			TestGame.Tap("BuyButtonPressed");
		}
		else
		{
			// The coin path goes through BarnII's upgrade screen, which is unlocked above, and
			// buys the shotgun body upgrade with no coins.
			TestGame.Tap("BarnII");
			TestGame.Tap("UpgradeButtonPressed");
			TestGame.Tap("UpgradeButtons0");
			TestGame.Tap("BuyButton1Pressed");
		}
		Assert.Equal("GetMoreCurrency", TestGame.Modal());
	}

	[Theory]
	[InlineData(ECurrencyType.Gold, "You need more gold", "GOLD", 195)]
	[InlineData(ECurrencyType.Cash, "You need more coins", "COINS", 100000)]
	public void J10_GetMoreCurrency_OffersPacksCoveringTheShortfall(ECurrencyType eCurrency, string strTitle, string strPack, int iBought)
	{
		TestGame.Start();
		Shop.OpenStore();
		PromptForMore(eCurrency);
		UIScreen_Dialog_GetMoreCurrency dialog = UIScreen_Dialog_GetMoreCurrency.GetInstance();
		Assert.Equal(strTitle, dialog.m_Title.text);
		// The dialog offers packs 0 and 2 of the missing currency at the catalogue price, with the
		// status overlay hidden.
		Assert.Equal(strPack + " 0", dialog.m_aShopPanels[0].m_Title.text);
		Assert.Equal(strPack + " 2", dialog.m_aShopPanels[1].m_Title.text);
		Assert.Equal("£0.79", dialog.m_aShopPanels[0].m_Price.text);
		Assert.False(dialog.m_StatusOverlay.activeSelf);

		GoogleIAB.s_bNextPurchasePays = true;
		// Starting from zero, buying pack 2 leaves exactly that pack's amount: 195 gold or 100000
		// coins.
		dialog.m_aShopPanels[1].SendMessage("PurchasePressed");
		TestGame.Frames(45);
		Assert.Equal(iBought, TestGame.Player().GetCurrentCurrency(eCurrency));
		Assert.NotEqual("GetMoreCurrency", TestGame.Modal());
		Shop.NoExceptions();
	}

	[Theory]
	[InlineData(false, "No network connection. Please connect to the internet to reach the store.")]
	[InlineData(true, "Couldn't connect to the store. Please try again later.")]
	public void J10_GetMoreCurrency_SaysWhyTheStoreIsUnreachable(bool bOnline, string strMessage)
	{
		TestGame.Start();
		// The store is never opened here: offline gives the no-network message and online gives
		// the store-down message, and either way prices read Unavailable and the cancel button
		// reads OK.
		if (!bOnline)
		{
			Shop.GoOffline();
		}
		PromptForMore(ECurrencyType.Gold);
		UIScreen_Dialog_GetMoreCurrency dialog = UIScreen_Dialog_GetMoreCurrency.GetInstance();
		Assert.True(dialog.m_StatusOverlay.activeSelf);
		Assert.Equal(strMessage, dialog.m_StatusText.text);
		Assert.Equal("Unavailable", dialog.m_aShopPanels[0].m_Price.text);
		Assert.Equal("OK", dialog.m_CancelButtonText.text);
		Shop.NoExceptions();
	}
}
