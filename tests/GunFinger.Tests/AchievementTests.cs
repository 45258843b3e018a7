using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests
{
	// The achievement pop-up's title and message while it is up, else null.
	internal static string PopUp()
	{
		Dialog_Achievement dialog = Dialog_Achievement.GetInstance();
		// The dialog's labels are read only while UIScreenManager reports the dialog active, so a
		// test can use Assert.Null to check that no pop-up is up.
		return UIScreenManager.GetInstance().IsAchievementDialogActive() ? dialog.m_Title.text + " " + dialog.m_Message.text : null;
	}

	static Achievement Get(string strID)
	{
		return PTAchievements.GetInstance().GetAchievement(strID);
	}

	// The player signs in to Google Play from the options screen.
	internal static void SignInToGooglePlay()
	{
		// The handler must be in place before the taps, because the connect tap calls it to
		// authenticate. The assertions that follow SignInToGooglePlay already see the signed-in
		// state.
		PlayGameServices.s_AuthenticateHandler = () => GPGManager.RaiseAuthenticationSucceeded("gp1");
		TestGame.Tap("OptionsButtonPressed");
		TestGame.Tap("GPConnectPressed");
	}

	[Fact]
	public void J19_AchievementsScreen_TotalsAndList()
	{
		TestGame.Start();
		// BarnI is skipped and the save is written first, so the restart brings the player
		// straight to the challenge map.
		GameData.GetInstance().FindChallengeByID("BarnI", false).SkipChallenge();
		TestGame.DismissSnippets();
		TestGame.Player().SetNewGame(false);
		GameData.GetInstance().Save();
		// The stat is written straight into the saved data and confirmed; the restart loads it as
		// the zombies-killed total that is shown.
		GameData.SaveInt("Player.ZombiesKilled", 37);
		GameData.ConfirmSave();
		TestGame.Restart();
		(Get("Achievement_NewToys") as Achievement_Binary).Unlock();
		(Get("Achievement_ZombieHunter") as Achievement_Counter).Increment(250);
		TestGame.Tap("StartButtonPressed");
		TestGame.Tap("Achievements");
		Assert.Equal("WPAchievements", TestGame.Screen());

		GlobalWPAchievementPanel[] aPanels = UIScreen_WPAchievements.GetInstance().GetComponentsInChildren<GlobalWPAchievementPanel>();
		// Two total rows (score, then zombies killed) come first, then one panel per achievement.
		Assert.Equal(2 + PTAchievements.GetInstance().GetAchievements().Count, aPanels.Length);
		Assert.Equal(Text.Get("STR_ACHI_TOTALSCORE"), aPanels[0].m_NameLabel.text);
		Assert.Equal(TestGame.Player().GetCurrentScore().ToString(), aPanels[0].m_ValueLabel.text);
		Assert.NotEqual("0", aPanels[0].m_ValueLabel.text);
		Assert.Equal("37", aPanels[1].m_ValueLabel.text);
		Assert.Equal(new[] { "Well Connected", Text.Get("STR_ACHI_LOCKED") }, new[] { aPanels[2].m_NameLabel.text, aPanels[2].m_ValueLabel.text });
		Assert.Equal(new[] { "New Toys", Text.Get("STR_ACHI_UNLOCKED") }, new[] { aPanels[3].m_NameLabel.text, aPanels[3].m_ValueLabel.text });
		// 25% is 250 steps out of 1000: the other tests show 700 steps read as 70% and 1000 steps
		// unlock the counter.
		Assert.Equal("25%", aPanels.Last().m_ValueLabel.text);

		TestGame.Tap("Back");
		Assert.Equal("ChallengeMap", TestGame.Screen());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J20_Achievements_UnlockSavedAndReportedOnceSignedIn()
	{
		TestGame.Start();
		(Get("Achievement_NewToys") as Achievement_Binary).Unlock();
		// The pop-up needs a few frames to appear.
		TestGame.Frames(5);
		Assert.Equal("New Toys You bought a new weapon!", PopUp());
		// Nothing is reported while the player is not signed in.
		Assert.Empty(PlayGameServices.s_aUnlockedAchievements);

		TestGame.Restart();
		// The unlock was saved, so it comes back after the restart.
		Assert.True(Get("Achievement_NewToys").IsUnlocked());
		Assert.False(Get("Achievement_WellConnected").IsUnlocked());
		SignInToGooglePlay();
		// Signing in reports the unlock that was held back earlier.
		Assert.Equal(new[] { "Achievement_NewToys" }, PlayGameServices.s_aUnlockedAchievements);

		(Get("Achievement_BarnStormer") as Achievement_Binary).Unlock();
		// Once signed in, a new unlock is reported at once and added after the earlier one.
		Assert.Equal(new[] { "Achievement_NewToys", "Achievement_BarnStormer" }, PlayGameServices.s_aUnlockedAchievements);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void Achievements_CounterIncrementsReportedWhenSignedIn_UnlocksAtTarget()
	{
		TestGame.Start();
		Achievement_Counter counter = Get("Achievement_ZombieHunter") as Achievement_Counter;
		SignInToGooglePlay();
		counter.Increment(400);
		// While signed in, each increment is reported with its step count.
		Assert.Equal(400, PlayGameServices.s_aIncrementedAchievements.Single().m_iSteps);

		TestGame.Tap("GPLogoutPressed");
		// This second increment takes the counter to 400 + 600 = 1000 steps, which is its target.
		counter.Increment(600);
		Assert.True(counter.IsUnlocked());
		// After logout the increment is not reported, but the counter still unlocks locally and is
		// marked pending.
		Assert.Single(PlayGameServices.s_aIncrementedAchievements);
		Assert.True(PTAchievements.GetInstance().m_bPendingOnlineNotifications);
		TestGame.Tap("GPConnectPressed");
		// Reconnecting sends the pending unlock.
		Assert.Contains("Achievement_ZombieHunter", PlayGameServices.s_aUnlockedAchievements);
		PTAchievements.GetInstance().Save();
		TestGame.Restart();
		Assert.True(Get("Achievement_ZombieHunter").IsUnlocked());
	}

	[Fact]
	public void Achievements_CounterAndPendingKeptWhenThePlayerLeaves()
	{
		TestGame.Start();
		(Get("Achievement_ZombieHunter") as Achievement_Counter).Increment(400);
		(Get("Achievement_ZombieHunter") as Achievement_Counter).Increment(300);
		// Pausing the game saves progress: 400 + 300 = 700 of 1000 steps reads as 70% after the
		// restart.
		Host.Pause(true);
		TestGame.Restart();
		Assert.Equal(70f, Get("Achievement_ZombieHunter").PercentComplete());
		Assert.True(PTAchievements.GetInstance().m_bPendingOnlineNotifications);
		SignInToGooglePlay();
		// The pending flag survives the restart and is cleared by signing in.
		Assert.False(PTAchievements.GetInstance().m_bPendingOnlineNotifications);
	}

	[Fact]
	public void Achievements_ResetLocksAndSaves()
	{
		TestGame.Start();
		(Get("Achievement_NewToys") as Achievement_Binary).Unlock();
		(Get("Achievement_ZombieHunter") as Achievement_Counter).Increment(500);
		PTAchievements.GetInstance().ResetAchievements();
		// The reset comes before any frames run, so the pop-up for the unlock just made never
		// shows.
		TestGame.Frames(5);
		Assert.Null(PopUp());
		TestGame.Restart();
		// The restart proves the reset was saved, not just applied in memory.
		Assert.False(Get("Achievement_NewToys").IsUnlocked());
		Assert.Equal(0f, Get("Achievement_ZombieHunter").PercentComplete());
	}
}
