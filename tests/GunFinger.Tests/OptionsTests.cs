/*
 * Drives the options screen with TestGame taps and checks what each button changes: sound mutes
 * kept in the save, the Facebook and Google Play connect and logout buttons, web views, support
 * mail, the rate prompt and purchase restore. Open starts a fresh game for each test and checks
 * that Options is the current screen before casting it, so the test can read the screen's fields
 * directly. Each fake service (FB, PlayGameServices, EtceteraAndroid, UniRate, GoogleIAB) gets its
 * handler or flag before the tap that reaches it, and its recorded calls are asserted after that
 * tap. Every test ends by asserting that Host.s_aExceptions is empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests
{
	/// <summary>
	/// Asserting the screen name before the cast makes a failed navigation show up as a readable
	/// assertion rather than an InvalidCastException.
	/// </summary>
	static UIScreen_Options Open()
	{
		TestGame.Start();
		TestGame.Tap("OptionsButtonPressed");
		Assert.Equal("Options", TestGame.Screen());
		return (UIScreen_Options)UIScreenManager.GetInstance().GetCurrentScreen();
	}

	/// <summary>
	/// activeSelf is the object's own active flag and ignores its parents, so a button counts as
	/// shown even under an inactive parent.
	/// </summary>
	static bool Shown(GameObject button)
	{
		return button.activeSelf;
	}

	[Fact]
	public void J04_Options_MuteTogglesAreKeptInTheSave()
	{
		Open();
		TestGame.Tap("MusicToggle");
		TestGame.Tap("SoundToggle");
		// The expected text includes the dump's newlines and two-space indent, so any change to
		// that layout breaks this match even when both labels do read OFF.
		Assert.Contains("[MusicToggle]\n  Label: OFF\n  [SoundToggle]\n  Label: OFF", TestGame.Shown());
		Assert.True(SoundManager.TuneMuted());
		Assert.Equal(0.0f, AudioListener.volume);
		TestGame.Tap("Back");
		Assert.Equal("MainMenu", TestGame.Screen());
		// The pause comes before the restart, and the test expects both mutes to be back after the
		// restart.
		Host.Pause(true);
		TestGame.Restart();
		Assert.True(SoundManager.TuneMuted());
		Assert.True(SoundManager.SoundEffectsMuted());

		TestGame.Tap("OptionsButtonPressed");
		// With music muted in the save, the rebuilt options screen must build its music toggle as
		// not starting active.
		Assert.False(((UIScreen_Options)UIScreenManager.GetInstance().GetCurrentScreen()).m_MusicToggle.startsActive);
		// Here the test taps MuteMusic and MuteSound, not the toggle names used above; the test
		// expects these taps to clear the mutes and bring the volume back to 1.
		TestGame.Tap("MuteMusic");
		TestGame.Tap("MuteSound");
		Assert.False(SoundManager.TuneMuted());
		Assert.Equal(1.0f, AudioListener.volume);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void Facebook_ConnectInviteAndLogout()
	{
		UIScreen_Options options = Open();
		Assert.True(Shown(options.m_FBConnectButton) && !Shown(options.m_FBLogoutButton));
		// The handler marks user 42 as logged in and returns an empty JSON result, so the first
		// invite tap, made while logged out, ends in a login.
		FB.s_LoginHandler = strScope => { FB.SetLoggedIn("42", "token"); return new FBResult("{}"); };
		TestGame.Tap("FBInvitePressed");
		Assert.Single(FB.s_aLoginScopes);
		Assert.True(Shown(options.m_FBInviteButton) && Shown(options.m_FBLogoutButton) && !Shown(options.m_FBConnectButton));

		// Once logged in, an invite tap first opens a message box; the app request is recorded
		// only after OK, so the list is empty before the tap and holds one request after it.
		TestGame.Tap("FBInvitePressed");
		Assert.Equal("Dialog_MessageBoxMedium", TestGame.Modal());
		Assert.Empty(FB.s_aAppRequests);
		TestGame.Tap("OKButtonPressed");
		Assert.Single(FB.s_aAppRequests);

		TestGame.Tap("FBLogoutPressed");
		Assert.True(Shown(options.m_FBConnectButton) && !Shown(options.m_FBLogoutButton));
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void GooglePlay_ConnectAndLogout()
	{
		UIScreen_Options options = Open();
		// The handler raises the success event for p1 directly, so the buttons can be checked
		// right after the tap.
		PlayGameServices.s_AuthenticateHandler = () => GPGManager.RaiseAuthenticationSucceeded("p1");
		// The count is read before the tap so the check is relative and does not depend on earlier
		// authentications.
		int iAuthenticated = PlayGameServices.s_iAuthenticateCount;
		TestGame.Tap("GPConnectPressed");
		Assert.Equal(iAuthenticated + 1, PlayGameServices.s_iAuthenticateCount);
		Assert.True(Shown(options.m_GPLogoutButton) && !Shown(options.m_GPConnectButton));
		TestGame.Tap("GPLogoutPressed");
		Assert.False(PlayGameServices.isSignedIn());
		Assert.True(Shown(options.m_GPConnectButton) && !Shown(options.m_GPLogoutButton));
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void CreditsPrivacySupportMailAndRate()
	{
		Open();
		// Credits and then the privacy policy each open one web view, and the recorded URLs must
		// come in that order.
		TestGame.Tap("ViewCredits");
		TestGame.Tap("ViewPrivacyPolicy");
		Assert.Equal(new[] { "http://www.studio.example/GunFingerCredits.html", "http://www.studio.example/GunFingerPrivacyPolicy.html" }, EtceteraAndroid.s_aWebViewUrls);
		TestGame.Tap("ContactPT");
		Assert.Equal("support@studio.example", EtceteraAndroid.s_aEmails.Single().m_sTo);
		// With no player logged in, the mail body still carries a PlayerID line with a
		// not-logged-in value.
		Assert.Contains("PlayerID: Player Not Logged In", EtceteraAndroid.s_aEmails[0].m_sBody);
		// The network is marked available before the rate tap; the test then expects exactly one
		// prompt.
		UniRate.s_bNetworkAvailable = true;
		TestGame.Tap("RateGame");
		Assert.Equal(1, UniRate.Instance.m_iPromptsShown);
		Assert.Empty(Host.s_aExceptions);
	}

	[Theory]
	[InlineData(true, "STR_NETWORKUNAVAILABLE")]
	[InlineData(false, "STR_RESTOREFAILEDTITLE")]
	public void RestorePurchases_OfflineOrStoreDown_TellsThePlayer(bool bOffline, string strTitle)
	{
		Open();
		// In the offline case the test cuts the network; in the other case the store is never
		// opened, which must give the restore-failed title.
		if (bOffline)
		{
			Shop.GoOffline();
		}
		TestGame.Tap("RestorePurchases");
		Assert.Equal("Dialog_MessageBoxMedium", TestGame.Modal());
		// The expected title is upper-cased before it is searched for in the screen dump.
		Assert.Contains(Text.Get(strTitle).ToUpper(), TestGame.Shown());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void RestorePurchases_EachRestoredDealIsShownInTurnGrantedAndSaved()
	{
		Open();
		// The default catalogue gets a second pack added, and 100 frames pass before the owned
		// purchases are set up.
		Shop.OpenStore();
		GoogleIAB.s_aCatalogue.Add(new GoogleSkuInfo { productId = "gunfinger_pack_2", title = "Deal 2 (Gun Finger)", price = "£1.99" });
		TestGame.Frames(100);
		foreach (string strProduct in new[] { "gunfinger_pack_1", "gunfinger_pack_2" })
		{
			GoogleIAB.s_aOwned.Add(new GooglePurchase { productId = strProduct, purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		}
		TestGame.Tap("RestorePurchases");
		// Each restored deal gets its own dialog, with the success message followed by the deal
		// name; the second dialog appears only after the first OK.
		Assert.Contains(Text.Get("STR_RESTORESUCCEEDEDMESSAGE") + "Deal 1", TestGame.Shown());
		TestGame.Tap("OKButtonPressed");
		Assert.Contains(Text.Get("STR_RESTORESUCCEEDEDMESSAGE") + "Deal 2", TestGame.Shown());
		TestGame.Tap("OKButtonPressed");
		Assert.Null(TestGame.Modal());
		TestGame.Restart();
		// The check runs after a restart, so a weapon from a restored deal must have been saved as
		// owned, not just granted in memory.
		Assert.True(GameData.GetInstance().GetStoreData().GetWeapon("PistolTier1Premium_1").IsOwned());
		Assert.Empty(Host.s_aExceptions);
	}
}
