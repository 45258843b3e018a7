/*
 * Checks in-app purchases of gold packs against the fake GoogleIAB: the panel labels and prices,
 * gold credited only when a purchase pays, product queries repeated until the store answers, and
 * one purchase at a time across a suspend. EnterGoldShop starts a game, fills the catalogue at a
 * given price, walks to ShopSelect and taps panel 1, which must open GoldShop. The GoogleIAB flags
 * s_bNextPurchasePays, s_iUnpaidResponse and s_bHoldPurchases are set before the tap they should
 * affect, and the purchase requests and consumptions that GoogleIAB records are asserted
 * afterwards.
 */
using UnityEngine;
using Xunit;

public class PurchaseTests
{
	/// <summary>
	/// strPrice becomes the price string of every catalogue product; the yen case uses it to check
	/// symbol stripping.
	/// </summary>
	static void EnterGoldShop(string strPrice = "£0.79")
	{
		TestGame.Start();
		Shop.OpenStore(strPrice);
		Shop.Enter();
		Shop.Tap(1);
		Assert.Equal("GoldShop", TestGame.Screen());
	}

	[Fact]
	public void J08_CurrencyShop_ShowsPacksAndCreditsAPaidOne()
	{
		EnterGoldShop();
		// The expected string lists panel 2's non-empty labels in child order, so reordering or
		// adding labels on the panel breaks it.
		Assert.Equal("GOLD 2|:GOLD:195|£0.79|20% EXTRA|MOST POPULAR", Shop.Labels(2));
		int iGold = Shop.Gold();
		GoogleIAB.s_bNextPurchasePays = true;
		Shop.Tap(1);
		// A paid gold pack must be requested once and consumed once.
		Assert.Equal(new[] { "gunfinger_gold_small" }, GoogleIAB.s_aPurchaseRequests);
		Assert.Equal(new[] { "gunfinger_gold_small" }, GoogleIAB.s_aConsumed);
		Assert.Null(TestGame.Modal());
		TestGame.Restart();
		// Gold is read after a restart, so the small pack's 90 gold must have reached the save.
		Assert.Equal(iGold + 90, Shop.Gold());
		Shop.NoExceptions();
	}

	[Fact]
	public void J08_CurrencyShop_CreditsNothingUnpaid()
	{
		EnterGoldShop();
		int iGold = Shop.Gold();
		// With an unpaid response set, the tap must still send a request but credit no gold, show
		// PURCHASE FAILED and leave the state Idle.
		GoogleIAB.s_iUnpaidResponse = 6;
		Shop.Tap(0);
		Assert.Single(GoogleIAB.s_aPurchaseRequests);
		Assert.Equal(iGold, Shop.Gold());
		Assert.Equal("Dialog_MessageBoxMedium", TestGame.Modal());
		Assert.Equal("PURCHASE FAILED", UIScreen_Dialog_MessageBoxMedium.GetInstance().m_Title.text);
		Assert.Equal(PTInAppPurchasing.EPurchasingState.Idle, PTInAppPurchasing.GetState());
		Shop.NoExceptions();
	}

	[Fact]
	public void J21_InAppPurchasing_PricesLoseSymbolsTheStoreCantShow()
	{
		EnterGoldShop("¥120");
		// At ¥120 the panel's price label keeps only the digits.
		Assert.Equal("120", Shop.Panel(0).GetComponent<ShopPanel>().m_Price.text);
	}

	[Fact]
	public void J21_InAppPurchasing_ProductDataIsAskedForUntilTheStoreAnswers()
	{
		TestGame.Start();
		TestGame.Player().SetNewGame(false);
		TestGame.Tap("StartButtonPressed");
		TestGame.Tap("GotoShop");
		UIScreen_ShopSelect select = (UIScreen_ShopSelect)UIScreenManager.GetInstance().GetCurrentScreen();
		// Before the store answers, ShopSelect shows its network-unavailable object and hides the
		// scroll view.
		Assert.True(select.m_NetworkUnavailable.activeSelf);
		Assert.False(select.m_ScrollView.gameObject.activeSelf);
		int iQueries = GoogleIAB.s_iQueryCount;
		Shop.OpenStore();
		// The frames inside OpenStore must have brought at least one more product query.
		Assert.True(GoogleIAB.s_iQueryCount > iQueries);
		Assert.True(PTInAppPurchasing.ProductDataAvailable());
		Assert.False(select.m_NetworkUnavailable.activeSelf);
		Assert.True(select.m_ScrollView.gameObject.activeSelf);
		// Once product data is in, 30 more frames must bring no further queries.
		iQueries = GoogleIAB.s_iQueryCount;
		TestGame.Frames(30);
		Assert.Equal(iQueries, GoogleIAB.s_iQueryCount);
		Shop.NoExceptions();
	}

	[Fact]
	public void J21_InAppPurchasing_OnePurchaseAtATimeRetriedAfterASuspend()
	{
		EnterGoldShop();
		int iGold = Shop.Gold();
		GoogleIAB.s_bHoldPurchases = true;
		// The held purchase leaves the state Purchasing, and a second tap during it must send no
		// second request.
		Shop.Tap(0);
		Assert.Equal(PTInAppPurchasing.EPurchasingState.Purchasing, PTInAppPurchasing.GetState());
		Shop.Tap(1);
		Assert.Single(GoogleIAB.s_aPurchaseRequests);

		// Pausing moves the state to Suspended; after resuming and waiting 45 frames, the same
		// product is requested a second time.
		Host.Pause(true);
		Assert.Equal(PTInAppPurchasing.EPurchasingState.Suspended, PTInAppPurchasing.GetState());
		Host.Pause(false);
		TestGame.Frames(45);
		Assert.Equal(new[] { "gunfinger_gold_smallest", "gunfinger_gold_smallest" }, GoogleIAB.s_aPurchaseRequests);

		GoogleIAB.s_bNextPurchasePays = true;
		// Answering the held purchase as paid credits 30 gold once and returns the state to Idle.
		GoogleIAB.AnswerHeldPurchase();
		TestGame.Frames(5);
		Assert.Equal(iGold + 30, Shop.Gold());
		Assert.Equal(PTInAppPurchasing.EPurchasingState.Idle, PTInAppPurchasing.GetState());
		Shop.NoExceptions();
	}
}
