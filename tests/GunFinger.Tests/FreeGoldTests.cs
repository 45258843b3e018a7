/*
 * Checks the three free-gold sources: a rewarded video, a social login followed by friend invites,
 * and the offer wall. The Free Gold screen is activated directly. The Shop helper reaches its
 * panels by index, 0 for the social panel and 1 for the video. Each gain is checked after
 * TestGame.Restart, so it must have been saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FreeGoldTests
{
	// No screen of the game opens Free Gold: its panels are shown as the shop's button would open it.
	static void EnterFreeGold()
	{
		TestGame.Start();
		UIScreenManager.GetInstance().ActivateScreen("FreeGold", EUIScreenActivate.Normal);
		TestGame.Frames(45);
		Assert.Equal("FreeGold", TestGame.Screen());
	}

	[Fact]
	public void J11_FreeGold_VideoGivesGoldOnlyWhenFullyWatched()
	{
		EnterFreeGold();
		ShopPanel video = Shop.Panel(1).GetComponent<ShopPanel>();
		// With no ad available the price label says so and a press opens nothing, leaving the
		// display count at 0.
		Assert.Equal("No video is ready. Please try again later.", video.m_Price.text);
		Shop.Press(1, "WatchPressed");
		Assert.Equal(0, Vungle.s_iDisplayCount);

		Vungle.s_bAdvertAvailable = true;
		TestGame.Frames(1);
		Assert.Equal("Watch a video for 1 gold", video.m_Price.text);
		int iGold = Shop.Gold();
		Shop.Press(1, "WatchPressed");
		// A partial view leaves gold unchanged and shows no dialog. A full view shows "GOLD UP!"
		// and, after restart, one more gold. The display count reaches 2 across both presses.
		Vungle.RaiseAdWatched(false);
		TestGame.Frames(45);
		Assert.Equal(iGold, Shop.Gold());
		Assert.Null(TestGame.Modal());

		Shop.Press(1, "WatchPressed");
		Vungle.RaiseAdWatched(true);
		TestGame.Frames(45);
		Assert.Equal(2, Vungle.s_iDisplayCount);
		Assert.Equal("GOLD UP!", UIScreen_Dialog_MessageBoxMedium.GetInstance().m_Title.text);
		TestGame.Restart();
		Assert.Equal(iGold + 1, Shop.Gold());
		Shop.NoExceptions();
	}

	[Fact]
	public void J11_FreeGold_FacebookLoginThenInviteForGold()
	{
		EnterFreeGold();
		ShopPanel facebook = Shop.Panel(0).GetComponent<ShopPanel>();
		Assert.True(facebook.m_LoginFacebook.activeSelf);
		Assert.False(facebook.m_InviteFriends.activeSelf);
		FB.s_LoginHandler = scope => { FB.SetLoggedIn("7", "token"); return new FBResult("{}"); };
		TestGame.Tap("InviteButtonPressed");
		Assert.Single(FB.s_aLoginScopes);
		Assert.True(facebook.m_InviteFriends.activeSelf);
		Assert.False(facebook.m_LoginFacebook.activeSelf);

		int iGold = Shop.Gold();
		// The request handler answers with two recipients, so the reward is two times
		// c_iGoldPerInvite.
		FB.s_AppRequestHandler = request => new FBResult("{\"to\":[\"1\",\"2\"]}");
		TestGame.Tap("InviteButtonPressed");
		Assert.Equal("Dialog_MessageBoxMedium", TestGame.Modal());
		Assert.Empty(FB.s_aAppRequests);
		TestGame.Tap("OKButtonPressed");
		Assert.Single(FB.s_aAppRequests);
		TestGame.Restart();
		Assert.Equal(iGold + 2 * PTFacebook.c_iGoldPerInvite, Shop.Gold());
		Shop.NoExceptions();
	}

	[Fact]
	public void J31_OfferWall_OpensOnlyWhenLoggedInAndCreditsBecomeGold()
	{
		TestGame.Start();
		TestGame.Tap("MoreGamesButtonPressed");
		// Offline, the More Games tap makes no offer wall request; after Online.Start and a reload
		// it makes one for user "me".
		Assert.Empty(Supersonic.s_aOfferWallRequests);

		Online.Start();
		TestGame.Reload();
		TestGame.Tap("MoreGamesButtonPressed");
		Assert.Equal("me", Assert.Single(Supersonic.s_aOfferWallRequests).m_sUserId);
		int iGold = Shop.Gold();
		SupersonicEvents.RaiseOWAdCredited(new Dictionary<string, object> { { "credits", 50 } });
		TestGame.Frames(45);
		Assert.Equal("FREE GOLD", UIScreen_Dialog_MessageBoxMedium.GetInstance().m_Title.text);
		Assert.Equal("Dialog_MessageBoxMedium", TestGame.Modal());
		TestGame.Restart();
		Assert.Equal(iGold + 50, Shop.Gold());
		Shop.NoExceptions();
	}
}
