/*
 * Buys shotgun upgrades and medkits through the store data, then rewrites the saved delivery time
 * and restarts to check what a pending delivery does as it comes due. RestartDueIn acts as the
 * clock: it stores a due time relative to now under the body upgrade's save key and confirms the
 * save before the restart reads it back. The tests check cash, gold, upgrade levels, and the
 * notifications scheduled and cancelled.
 */
using System;
using UnityEngine;
using Xunit;

public class StoreItemTests
{
	/// <summary>
	/// Save key for the body upgrade's due time, stored by RestartDueIn as DateTime.ToBinary text.
	/// </summary>
	const string c_strBodyDeliveryTime = "StoreData.StoreData.ShotgunTier1.Body.LV0.deliveryTime";

	static GameDataStore Store()
	{
		return GameData.GetInstance().GetStoreData();
	}

	static GameDataStoreUpgradeItem ShotgunBody()
	{
		return Store().GetWeapon("ShotgunTier1").GetUpgrade("Body");
	}

	// The shotgun's body upgrade bought for cash: 20 minutes' delivery.
	static void BuyShotgunBody()
	{
		TestGame.Start();
		Assert.True(Store().PurchaseItem(ShotgunBody(), ECurrencyType.Cash));
	}

	// The app restarted with the delivery due in iMinutes (the save as if time went by).
	static void RestartDueIn(int iMinutes)
	{
		// A negative iMinutes puts the delivery in the past, so the restart finds it already due.
		GameData.SaveString(c_strBodyDeliveryTime, DateTime.Now.AddMinutes(iMinutes).ToBinary().ToString());
		GameData.ConfirmSave();
		TestGame.Restart();
	}

	[Fact]
	public void J22_StoreItems_DeliveryIsNotifiedAndArrivesWhenDue()
	{
		BuyShotgunBody();
		Assert.Equal(500, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		Assert.True(ShotgunBody().IsAwaitingDelivery());
		// Twenty minutes is 1200 seconds; the range leaves room for the time spent since the
		// purchase.
		Assert.InRange(Assert.Single(EtceteraAndroid.s_aScheduledNotifications).m_lSecondsFromNow, 1190, 1200);
		RestartDueIn(-1);
		TestGame.Player().RefreshWeaponStats();
		Assert.Equal(1, ShotgunBody().GetCurrentLevel());
		Assert.False(ShotgunBody().IsAwaitingDelivery());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void DeliveryCharge_FallsAsTheDeliveryNears()
	{
		BuyShotgunBody();
		RestartDueIn(10);
		Assert.True(ShotgunBody().IsAwaitingDelivery());
		// With 10 of the 20 minutes left, the charge is 3 gold, half the 6 that DeliverItemNow
		// needs with 20 minutes left.
		Assert.Equal(3, ShotgunBody().GetDeliveryCharge(ECurrencyType.Gold));
	}

	[Fact]
	public void DeliverNow_PaysGoldAndCancelsTheNotification_OnlyWhenAffordable()
	{
		BuyShotgunBody();
		RestartDueIn(20);
		TestGame.Player().SetCurrentCurrency(ECurrencyType.Gold, 5);
		Assert.False(Store().DeliverItemNow(ShotgunBody(), ECurrencyType.Gold));
		Assert.True(ShotgunBody().IsAwaitingDelivery());
		TestGame.Player().SetCurrentCurrency(ECurrencyType.Gold, 6);
		Assert.True(Store().DeliverItemNow(ShotgunBody(), ECurrencyType.Gold));
		Assert.Single(EtceteraAndroid.s_aCancelledNotifications);
		// Nothing awaits delivery any more, so a second call is refused.
		Assert.False(Store().DeliverItemNow(ShotgunBody(), ECurrencyType.Gold));
		TestGame.Restart();
		Assert.Equal(1, ShotgunBody().GetCurrentLevel());
		Assert.Equal(0, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
	}

	[Fact]
	public void Consumables_BoughtByQuantityAndSaved()
	{
		TestGame.Start();
		GameDataStoreConsumableItem medkit = (GameDataStoreConsumableItem)Store().GetItem("Consumable_Medkit");
		Assert.Equal("(You Have None)", medkit.GetCurrentStateString());
		Assert.True(Store().PurchaseItem(medkit, ECurrencyType.Gold));
		Assert.True(Store().PurchaseItem(medkit, ECurrencyType.Cash));
		TestGame.Restart();
		medkit = (GameDataStoreConsumableItem)Store().GetItem("Consumable_Medkit");
		Assert.Equal("You Have 2", medkit.GetCurrentStateString());
		Assert.Equal(18, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Equal(1500, TestGame.Player().GetCurrentCurrency(ECurrencyType.Cash));
		TestGame.Player().SetCurrentCurrency(ECurrencyType.Gold, 1);
		Assert.False(Store().PurchaseItem(medkit, ECurrencyType.Gold));
		Assert.Equal(2, medkit.GetCurrentQuantity());
	}

	[Fact]
	public void UpgradeWithoutDeliveryTime_ArrivesAtOnce_AndCannotBeBoughtWithGold()
	{
		TestGame.Start();
		GameDataStoreUpgradeItem clip = Store().GetWeapon("ShotgunTier1").GetUpgrade("Clip");
		// An upgrade with no delivery time can't be bought with gold: the gold purchase is
		// refused, while the cash one reaches level 1 at once with no notification scheduled.
		Assert.False(Store().PurchaseItem(clip, ECurrencyType.Gold));
		Assert.True(Store().PurchaseItem(clip, ECurrencyType.Cash));
		Assert.Equal(1, clip.GetCurrentLevel());
		Assert.Empty(EtceteraAndroid.s_aScheduledNotifications);
	}
}
