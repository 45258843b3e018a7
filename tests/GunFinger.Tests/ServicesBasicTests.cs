/*
 * Checks front-end services: the language picked from the dev menu or taken from the system,
 * PTLog's module prefixes and switches, sound mutes carried through a quit and restart, the FPS
 * counter's rate, colour and heap labels, and the back end's debug label on the dev menu. Most
 * steps are TestGame taps and restarts, and several tests end by asserting that Host.s_aExceptions
 * is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ServicesBasicTests
{
	[Fact]
	public void J32_Localisation_DevMenuLanguageIsUsedAfterRestart()
	{
		TestGame.Start();
		Assert.Equal("Pistol", Text.Get("STR_WEAPONCLASS_PISTOL"));
		TestGame.Tap("DevMenuButtonPressed");
		// PrevLanguage from the start language reaches Debug, and text stays English because
		// nothing has been set yet.
		TestGame.Tap("PrevLanguage");
		Assert.Contains("LanguageName: Debug", TestGame.Shown());
		Assert.Equal("Pistol", Text.Get("STR_WEAPONCLASS_PISTOL"));
		// Two NextLanguage taps from Debug reach FR; SetLanguage quits the app, so French text is
		// checked only after the restart.
		TestGame.Tap("NextLanguage");
		TestGame.Tap("NextLanguage");
		Assert.Contains("LanguageName: FR", TestGame.Shown());
		TestGame.Tap("SetLanguage");
		Assert.True(Host.s_bQuit);
		TestGame.Restart();
		Assert.Equal("FR", PTLocalisation.GetLanguageDisplayName());
		Assert.Equal("Pistolet", Text.Get("STR_WEAPONCLASS_PISTOL"));
		Assert.Equal("Quit Gun Finger?", Text.Get("STR_EXITCONFIRMTITLE"));
		// An unknown ID comes back unchanged.
		Assert.Equal("NO_SUCH_ID", Text.Get("NO_SUCH_ID"));
		Assert.Empty(Host.s_aExceptions);
	}

	// A release build (no DevMenu scene) takes the device's language, English when it has no strings for it.
	[Theory]
	[InlineData(SystemLanguage.German, "DE", "Pistole")]
	[InlineData(SystemLanguage.Japanese, "EN", "Pistol")]
	public void Localisation_ReleaseBuildFollowsSystemLanguage(SystemLanguage eLanguage, string strCode, string strPistol)
	{
		TestGame.Start();
		// The Lang pref is set before the reset, and with only FrontEnd in the level list the
		// build runs as a release build.
		PlayerPrefs.SetInt("Lang", 1);
		TestGame.Reset();
		Host.s_aLevels = new List<string> { "FrontEnd" };
		Application.systemLanguage = eLanguage;
		FrontEndScene.Build();
		TestGame.Frames(60);
		Assert.Equal(strCode, PTLocalisation.GetLanguageDisplayName());
		Assert.Equal(strPistol, Text.Get("STR_WEAPONCLASS_PISTOL"));
		Assert.Equal("MainMenu", TestGame.Screen());
	}

	[Fact]
	public void J33_PTLog_ModulePrefixFunctionNameAndModuleSwitch()
	{
		TestGame.Start();
		// Logged collects LogFive's output: one gets the Store prefix and the caller's name, two
		// is dropped while Store is disabled, three uses the given function name, four has no
		// prefix after Enable(true, false, false), and the fifth entry is empty after
		// Enable(false).
		Assert.Equal(new[] { "Store: ServicesBasicTests.LogFive() one", "Ads: Show() three", "four", "" }, TestGame.Logged(LogFive));
	}

	static void LogFive()
	{
		PTLog.Log("one", "Store");
		// The enabler is created and then discarded; Store stays disabled for the next log call.
		new PTLogEnabler("Store", false);
		PTLog.Log("two", "Store");
		PTLog.Log("three", "Ads", "Show");
		PTLog.Enable(true, false, false);
		PTLog.Log("four", "Ads");
		PTLog.Enable(false);
		PTLog.Log("five");
	}

	[Fact]
	public void J36_Sound_EffectsPlayAndMuteStateIsSaved()
	{
		TestGame.Start();
		// The third AudioSource on the SoundManager object is the one whose one-shots are counted.
		AudioSource effects = GameObject.Find("SoundManager").GetComponents<AudioSource>()[2];
		// Dismissing the quit prompt with No must play no effect.
		TestGame.Tap("Escape");
		TestGame.Tap("NoButtonPressed");
		Assert.Equal(0, effects.m_iOneShots);

		SoundManager.SetSoundEffectsVolume(0.5f);
		// Muting effects and tune must set the listener volume to 0 and mute ThemeTune.
		SoundManager.MuteSoundEffects();
		SoundManager.MuteTune();
		Assert.Equal(0.0f, AudioListener.volume);
		Assert.True(ThemeTune.Muted());
		// The quit prompt's Yes: the app quits and Android pauses it.
		TestGame.Tap("Escape");
		// Yes plays one effect and quits; the pause follows, and both mutes must come back after
		// the restart.
		TestGame.Tap("YesButtonPressed");
		Assert.Equal(1, effects.m_iOneShots);
		Assert.True(Host.s_bQuit);
		Host.Pause(true);
		TestGame.Restart();
		Assert.True(SoundManager.SoundEffectsMuted() && ThemeTune.Muted());
		Assert.Equal(0.0f, AudioListener.volume);
		SoundManager.UnMuteSoundEffects();
		SoundManager.UnMuteTune();
		Assert.Equal(1.0f, AudioListener.volume);
		Assert.False(ThemeTune.Muted());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J37_FPSCounter_ShowsRateColourAndHeap_OnlyWithDebugInfo()
	{
		TestGame.Start();
		FPSCounter fps = FPSCounter.GetInstance();
		Assert.True(fps.parent.activeSelf);
		// RunFrames runs the given number of frames at a fixed step: 41 at 1/40 s must read 40 in
		// green, 21 at 1/20 s read 20 in yellow, and 11 at 1/10 s turn red.
		FrontEndScene.RunFrames(41, 1.0f / 40.0f);
		Assert.Equal("40", fps.label.text);
		Assert.Equal(Color.green, fps.label.color);
		FrontEndScene.RunFrames(21, 1.0f / 20.0f);
		Assert.Equal("20", fps.label.text);
		Assert.Equal(Color.yellow, fps.label.color);
		FrontEndScene.RunFrames(11, 1.0f / 10.0f);
		Assert.Equal(Color.red, fps.label.color);
		Assert.EndsWith("MB", fps.labelHeap.text);
		TestGame.Tap("DevMenuButtonPressed");
		// Turning debug info off from the dev menu hides the counter's parent.
		TestGame.Tap("ToggleDebugInfo");
		Assert.False(fps.parent.activeSelf);
	}

	// The back end's debug overlay on the dev menu.
	static string BackEndDebugLabel()
	{
		TestGame.Tap("DevMenuButtonPressed");
		// Opens the dev menu and reads the UILabel on the same object as its PTBackEndAuthDebug
		// component.
		return UIScreenManager.GetInstance().GetCurrentScreen().GetComponentInChildren<PTBackEndAuthDebug>().GetComponent<UILabel>().text;
	}

	[Fact]
	public void J38_BackEndDebugLabel_ShowsLoginState()
	{
		TestGame.Start();
		Assert.StartsWith("PTBackEnd - GameSparks Not", BackEndDebugLabel());
		// After the online start, the test leaves and reopens the dev menu to read the label
		// again, which must now show the device login and the region line.
		Online.Start();
		TestGame.Tap("Back");
		string strLabel = BackEndDebugLabel();
		Assert.StartsWith("LOGGED IN, UID=me (DEVICE AUTH)", strLabel);
		Assert.Contains("Device Region: ", strLabel);
		Assert.Empty(Host.s_aExceptions);
	}
}
