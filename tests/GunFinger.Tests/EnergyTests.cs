/*
 * Checks the energy refill dialog and energy regaining over time. OpenRefill builds the common
 * state: a returning player with some energy spent and saved, on the challenge map with the refill
 * dialog open. Each test then pays gold, watches a video, invites friends or goes to the shop.
 * Most tests use TestGame.Restart to prove the outcome reached the save. The expected numbers
 * assume a fresh game holds 5 energy and 20 gold.
 */
using System;
using UnityEngine;
using Xunit;

public class EnergyTests
{
	static Energy Energy()
	{
		return GameData.GetInstance().GetEnergy();
	}

	// A returning player on the challenge map with iUsed energy spent, then the refill dialog.
	static void OpenRefill(int iUsed)
	{
		TestGame.Start();
		TestGame.Player().SetNewGame(false);
		Energy().UseEnergy(iUsed);
		// Saving here writes the spent energy, so the tests that restart begin from it.
		GameData.GetInstance().Save();
		TestGame.Tap("StartButtonPressed");
		TestGame.Tap("EnergyRefill");
		Assert.Equal("RefillEnergy", TestGame.Modal());
	}

	[Fact]
	public void J12_RefillEnergy_BuysWithGoldAndSaves()
	{
		OpenRefill(3);
		// With 3 of 5 spent the refill costs 10 gold. Buying shows a confirmation and energy stays
		// at 2 until OK. A restart then reads 5 energy and 10 gold.
		Assert.Contains("Refill for :GOLD:10", TestGame.Shown());
		TestGame.Tap("BuyButtonPressed");
		Assert.Equal("Dialog_MessageBoxMedium", TestGame.Modal());
		Assert.Equal(2, Energy().GetCurrentEnergy());
		TestGame.Tap("OKButtonPressed");
		TestGame.Restart();
		Assert.Equal(5, Energy().GetCurrentEnergy());
		Assert.Equal(10, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Empty(Host.s_aExceptions);
	}

	/// <summary>
	/// Row one: full energy answers with an "ENERGY FULL" message. Row two: 9 gold, one short of
	/// the price, opens the get-more-currency dialog. In both rows energy and gold stay as they
	/// were.
	/// </summary>
	[Theory]
	[InlineData(0, 20, "ENERGY FULL", "Dialog_MessageBoxMedium")]
	[InlineData(2, 9, "You need more gold", "GetMoreCurrency")]
	public void RefillEnergy_FullOrTooLittleGold_SpendsNothing(int iUsed, int iGold, string strTitle, string strModal)
	{
		OpenRefill(iUsed);
		TestGame.Player().SetCurrentCurrency(ECurrencyType.Gold, iGold);
		TestGame.Tap("BuyButtonPressed");
		Assert.Equal(strModal, TestGame.Modal());
		Assert.Contains(strTitle, TestGame.Shown());
		Assert.Equal(5 - iUsed, Energy().GetCurrentEnergy());
		Assert.Equal(iGold, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
	}

	[Fact]
	public void RefillEnergy_CancelledConfirm_SpendsNothing()
	{
		OpenRefill(1);
		TestGame.Tap("BuyButtonPressed");
		TestGame.Tap("CancelButtonPressed");
		Assert.Equal(4, Energy().GetCurrentEnergy());
		Assert.Equal(20, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
	}

	[Theory]
	[InlineData(true, 4)]
	[InlineData(false, 3)]
	public void RefillEnergy_Video_GivesOneEnergyOnlyWhenWatched(bool bFully, int iEnergy)
	{
		OpenRefill(2);
		// The Watch option appears a frame after an ad becomes available. Only a fully watched
		// video adds one energy, taking 3 to 4; a partial view leaves 3.
		Vungle.s_bAdvertAvailable = true;
		TestGame.Frames(1);
		Assert.Contains("Watch", TestGame.Shown());
		TestGame.Tap("WatchVideoButtonPressed");
		Assert.Equal(1, Vungle.s_iDisplayCount);
		Vungle.RaiseAdWatched(bFully);
		TestGame.Frames(45);
		TestGame.Restart();
		Assert.Equal(iEnergy, Energy().GetCurrentEnergy());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void RefillEnergy_Invite_LogsInThenInvites()
	{
		OpenRefill(1);
		FB.s_LoginHandler = strScope => { FB.SetLoggedIn("1", "token"); return new FBResult("{}"); };
		FB.s_AppRequestHandler = call => new FBResult("{\"to\":[\"2\"]}");
		// The first tap only logs in, recording one login scope and no request. The second tap
		// asks for confirmation, and the app request goes out on OK.
		TestGame.Tap("InviteButtonPressed");
		Assert.Single(FB.s_aLoginScopes);
		Assert.Empty(FB.s_aAppRequests);
		TestGame.Tap("InviteButtonPressed");
		TestGame.Tap("OKButtonPressed");
		Assert.Single(FB.s_aAppRequests);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void RefillEnergy_GotoShop_ClosesAndOpensShop()
	{
		OpenRefill(1);
		TestGame.Tap("GotoShop");
		Assert.Null(TestGame.Modal());
		Assert.Equal("ShopSelect", TestGame.Screen());
	}

	[Fact]
	public void Energy_ComesBackWithTime_AndShowsTimeToNext()
	{
		OpenRefill(3);
		// Three used leaves 2 energy and a countdown just under 10 minutes, so one segment takes
		// 10 minutes; after the backdated restart the label is just under 5.
		Assert.Contains("MoreStaminaTimerLabel: 09:5", TestGame.Shown());
		// the save as written 15 minutes ago: one segment came back 5 minutes ago, another now
		GameData.SaveString("Energy.NextSegmentTime", DateTime.UtcNow.AddMinutes(-15).ToBinary().ToString());
		GameData.ConfirmSave();
		TestGame.Restart();
		Assert.Equal(4, Energy().GetCurrentEnergy());
		TestGame.Player().SetNewGame(false);
		TestGame.Tap("StartButtonPressed");
		TestGame.Tap("EnergyRefill");
		Assert.Contains("MoreStaminaTimerLabel: 04:5", TestGame.Shown());
	}
}
