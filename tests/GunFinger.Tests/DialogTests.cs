/*
 * Checks the game's modal dialogs through the TestGame harness. Each test starts a fresh game and
 * either sets a dialog up directly or reaches it through menu taps. It then steps frames so the
 * dialog opens, taps a button or Escape, and asserts three things: the callback's result, that no
 * modal remains, and that Host.s_aExceptions stayed empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DialogTests
{
	static UIScreenManager Ui()
	{
		return UIScreenManager.GetInstance();
	}

	/// <summary>
	/// Each row gives the buttons, the press and the expected answer. Escape yields the box's
	/// negative or only answer: OK for OkOnly, Cancel for OkCancel and No for YesNo.
	/// </summary>
	[Theory]
	[InlineData(EMessageBoxButtons.YesNo, "YesButtonPressed", EMessageBoxResult.Yes)]
	[InlineData(EMessageBoxButtons.OkOnly, "Escape", EMessageBoxResult.OK)]
	[InlineData(EMessageBoxButtons.OkCancel, "Escape", EMessageBoxResult.Cancel)]
	[InlineData(EMessageBoxButtons.YesNo, "Escape", EMessageBoxResult.No)]
	public void J06_MessageBox_ShowsItsButtonsAndCallsBackWithTheAnswer(EMessageBoxButtons eButtons, string strPress, EMessageBoxResult eExpected)
	{
		TestGame.Start();
		EMessageBoxResult eResult = EMessageBoxResult.None;
		UIScreen_Dialog_MessageBox box = UIScreen_Dialog_MessageBox.GetInstance();
		box.ShowMessageBox("Title", "Body", eButtons, e => eResult = e);
		TestGame.Frames(30);
		Assert.Equal("MessageBox", TestGame.Modal());
		Assert.Contains("TITLE", TestGame.Shown());
		// Exactly one of the three button groups may be active, the one matching eButtons; for
		// YesNo the expected array is false, false, true.
		Assert.Equal(new[] { eButtons == EMessageBoxButtons.OkOnly, eButtons == EMessageBoxButtons.OkCancel, eButtons == EMessageBoxButtons.YesNo },
			new[] { box.m_OKOnlyButtons.activeSelf, box.m_OKCancelButtons.activeSelf, box.m_YesNoButtons.activeSelf });
		TestGame.Tap(strPress);
		Assert.Equal(eExpected, eResult);
		Assert.Null(TestGame.Modal());
		Assert.Empty(Host.s_aExceptions);
	}

	/// <summary>
	/// Both screens are cast to UIScreen_Dialog_MessageBoxMedium, so the large box is expected to
	/// derive from it. Escape runs the cancel callback when a cancel button is shown and the OK
	/// callback when it is not.
	/// </summary>
	[Theory]
	[InlineData("Dialog_MessageBoxMedium", true, "OKButtonPressed", "ok")]
	[InlineData("Dialog_MessageBoxLarge", true, "CancelButtonPressed", "cancel")]
	[InlineData("Dialog_MessageBoxLarge", true, "Escape", "cancel")]
	[InlineData("Dialog_MessageBoxMedium", false, "Escape", "ok")]
	public void MessageBoxMediumAndLarge_RunTheCallbackOfTheButton(string strDialog, bool bCancel, string strPress, string strExpected)
	{
		TestGame.Start();
		// Each callback appends its word, so a repeated call or both callbacks firing would
		// lengthen the string and fail the check.
		string strCalled = "";
		UIScreen_Dialog_MessageBoxMedium box = (UIScreen_Dialog_MessageBoxMedium)Ui().FindScreenByName(strDialog);
		box.Setup("Title", "Body", true, bCancel, () => strCalled += "ok", () => strCalled += "cancel");
		Ui().ActivateScreen(strDialog, EUIScreenActivate.ActivateModalDialog);
		TestGame.Frames(30);
		Assert.Equal(bCancel, box.m_CancelButton.activeSelf);
		Assert.Contains("Body", TestGame.Shown());
		TestGame.Tap(strPress);
		Assert.Equal(strExpected, strCalled);
		Assert.Null(TestGame.Modal());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void AllFontTest_FromDevMenuFillsEveryLabelAndCloses()
	{
		TestGame.Start();
		TestGame.Tap("DevMenuButtonPressed");
		TestGame.Tap("ShowCurrencySymbols");
		Assert.Equal("Dialog_AllFontTestMessageBox", TestGame.Modal());
		UIScreen_Dialog_AllFontTestMessageBox box = UIScreen_Dialog_AllFontTestMessageBox.GetInstance();
		Assert.Equal("Currency Symbols", box.m_Title.text);
		Assert.All(box.m_aFontTestLabels, l => Assert.Equal("€ $ £", l.text));
		TestGame.Tap("Escape");
		Assert.Null(TestGame.Modal());
		Assert.Equal("DevMenu", TestGame.Screen());
		Assert.Empty(Host.s_aExceptions);
	}

	[Theory]
	[InlineData(false, "Achievement Unlocked: Sharpshooter")]
	[InlineData(true, "Sharpshooter")]
	public void AchievementPrev_ToastClosesAfterItsTimeAndCallsBack(bool bDelivery, string strTitle)
	{
		TestGame.Start();
		bool bClosed = false;
		// With bDelivery false the title gets an "Achievement Unlocked: " prefix; with true it is
		// the bare name.
		UIScreen_Dialog_AchievementPrev.GetInstance().Setup("Sharpshooter", "Hit ten", () => bClosed = true, 2.0f, bDelivery);
		Ui().ActivateScreen("Dialog_AchievementPrev", EUIScreenActivate.ActivateAchievementPopUp);
		TestGame.Frames(45);
		Assert.True(Ui().IsAchievementDialogActive());
		UILabel[] aLabels = UIScreen_Dialog_AchievementPrev.GetInstance().GetComponentsInChildren<UILabel>();
		Assert.Equal(strTitle, aLabels.First(l => l.name == "WindowTitle").text);
		Assert.Equal("Hit ten", aLabels.First(l => l.name == "Message").text);
		// After the first 45 frames the toast must still be up with its callback pending; after 45
		// more it must be closed, so the 2.0 lifetime falls between the two checks.
		Assert.False(bClosed);
		TestGame.Frames(45);
		Assert.True(bClosed);
		Assert.False(Ui().IsAchievementDialogActive());
		Assert.Equal("MainMenu", TestGame.Screen());
		Assert.Empty(Host.s_aExceptions);
	}
}
