/*
 * Starts a new install and checks that the main menu is the current, fully active screen and that
 * nothing threw.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void J01_Start_FadesInMainMenu()
	{
		TestGame.Start();
		Assert.True(Host.s_aExceptions.Count == 0, string.Join("\n", Host.s_aExceptions));
		Assert.Equal("MainMenu", TestGame.Screen());
		Assert.Equal(EUIScreenState.Active, UIScreenManager.GetInstance().GetCurrentScreen().GetState());
		Assert.Empty(Host.s_aExceptions);
	}
}
