/*
 * Checks UIScreenManager's screen flow: fades between screens, the back stack, the hardware back
 * key sent as an Escape tap, modal dialogs that queue and take input, and achievement pop-ups
 * shown one after another. Time passes only through TestGame.Frames, so the frame counts here have
 * to cover each fade and each pop-up's display time.
 */
using UnityEngine;
using Xunit;

public class ScreenFlowTests
{
	static UIScreen Find(string strName)
	{
		return UIScreenManager.GetInstance().FindScreenByName(strName);
	}

	[Fact]
	public void J02_ScreenFlow_FadesBetweenScreensKeepsBackStackAndHardwareBack()
	{
		TestGame.Start();
		TestGame.Player().SetNewGame(false);
		TestGame.Tap("StartButtonPressed");
		// The tap's return value must be null; after one frame the map is still fading out with
		// its first tweener enabled.
		Assert.Null(FrontEndScene.Tap("GotoShop"));
		TestGame.Frames(1);
		UIScreen map = Find("ChallengeMap");
		Assert.Equal(EUIScreenState.FadingOut, map.GetState());
		Assert.True(map.m_Tweeners[0].enabled);
		// After 45 more frames the fade is over: the map is inactive and ShopSelect is current and
		// Active.
		TestGame.Frames(45);
		Assert.False(map.gameObject.activeSelf);
		Assert.Equal("ShopSelect", TestGame.Screen());
		Assert.Equal(EUIScreenState.Active, Find("ShopSelect").GetState());

		// ShopSelect's Back pops the stack to the map, which was not pushed again.
		TestGame.Tap("Back");
		Assert.Equal("ChallengeMap", TestGame.Screen());
		// Escape on the map goes to MainMenu.
		TestGame.Tap("Escape");
		Assert.Equal("MainMenu", TestGame.Screen());
		// Back from MainMenu finds ChallengeMap still on the stack.
		UIScreenManager.GetInstance().Back();
		TestGame.Frames(45);
		Assert.Equal("ChallengeMap", TestGame.Screen());
		// MainMenu left the stack when it was entered again: the stack is empty now.
		UIScreenManager.GetInstance().Back();
		TestGame.Frames(45);
		Assert.Equal("ChallengeMap", TestGame.Screen());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void ModalDialog_TakesInputAndBackKey_QueuedModalFollows()
	{
		TestGame.Start();
		// Escape on the main menu opens a MessageBox modal, and while it is up the options tap
		// does not change the screen.
		TestGame.Tap("Escape");
		Assert.Equal("MessageBox", TestGame.Modal());
		TestGame.Tap("OptionsButtonPressed");
		Assert.Equal("MainMenu", TestGame.Screen());

		UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup("T", "Queued", true, false, null, null);
		// A second modal activated over the first takes its place: after 45 frames the MessageBox
		// is inactive.
		UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
		TestGame.Frames(45);
		Assert.Equal("Dialog_MessageBoxMedium", TestGame.Modal());
		Assert.False(Find("MessageBox").gameObject.activeSelf);
		// Escape closes the modal without quitting, and the options tap reaches the screen again.
		TestGame.Tap("Escape");
		Assert.Null(TestGame.Modal());
		Assert.False(Host.s_bQuit);
		TestGame.Tap("OptionsButtonPressed");
		Assert.Equal("Options", TestGame.Screen());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void AchievementPopUps_ShowInTurnOverTheScreenAndCloseAfterTheirTime()
	{
		TestGame.Start();
		// Two pop-ups queued together show in order: 30 frames bring up the first over MainMenu,
		// 120 more bring up the second, and another 120 close the dialog.
		PTAchievements.GetInstance().AddFriendScoreBeatPopUp("Bob beat you", "Barn I", null);
		PTAchievements.GetInstance().AddFriendScoreBeatPopUp("Ann beat you", "Barn I", null);
		TestGame.Frames(30);
		Assert.True(UIScreenManager.GetInstance().IsAchievementDialogActive());
		Assert.Equal("Bob beat you", ((Dialog_Achievement)Find("Dialog_Achievement")).m_Title.text);
		Assert.Equal("MainMenu", TestGame.Screen());
		TestGame.Frames(120);
		Assert.Equal("Ann beat you", ((Dialog_Achievement)Find("Dialog_Achievement")).m_Title.text);
		Assert.True(UIScreenManager.GetInstance().IsAchievementDialogActive());
		TestGame.Frames(120);
		Assert.False(UIScreenManager.GetInstance().IsAchievementDialogActive());
		Assert.False(Find("Dialog_Achievement").gameObject.activeSelf);
		Assert.Empty(Host.s_aExceptions);
	}
}
