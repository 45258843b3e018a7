/*
 * Checks the GameData save: currency and values written with SaveInt, SaveBool and SaveString
 * survive a restart, ClearSave resets both the live game and what a restart loads, and values
 * written after the last ConfirmSave are lost. Each Load call takes a default, which the tests
 * expect back when the key is missing or was saved as another type.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void J23_SaveGame_KeptAcrossRestartAndCleared()
	{
		TestGame.Start();
		int iStartGold = TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold);
		TestGame.Player().AddCurrency(ECurrencyType.Gold, 7, true);
		GameData.SaveInt("Test.Int", -42);
		GameData.SaveBool("Test.Bool", true);
		// The string holds non-ASCII letters and double quotes, so both must survive storage
		// unchanged.
		GameData.SaveString("Test.String", "Ünïcode \"quoted\"");
		GameData.GetInstance().Save();

		TestGame.Restart();
		Assert.Equal(iStartGold + 7, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Equal(-42, GameData.LoadInt("Test.Int", 0));
		Assert.True(GameData.LoadBool("Test.Bool", false));
		Assert.Equal("Ünïcode \"quoted\"", GameData.LoadString("Test.String", null));

		GameData.GetInstance().ClearSave();
		// ClearSave must reset the in-memory gold at once, not only after a restart.
		Assert.Equal(iStartGold, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		TestGame.Restart();
		Assert.Equal(iStartGold, TestGame.Player().GetCurrentCurrency(ECurrencyType.Gold));
		Assert.Equal(0, GameData.LoadInt("Test.Int", 0));
		Assert.Null(GameData.LoadString("Test.String", null));
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void SaveGame_UncommittedValuesLostAndWrongTypeGivesDefault()
	{
		TestGame.Start();
		GameData.SaveString("Test.Word", "abc");
		// Only writes made before ConfirmSave survive: Test.Uncommitted is written after it, so
		// after the restart its load returns the default 9.
		GameData.ConfirmSave();
		GameData.SaveInt("Test.Uncommitted", 5);
		TestGame.Restart();
		Assert.Equal(9, GameData.LoadInt("Test.Uncommitted", 9));
		// Test.Word was saved as a string, so LoadInt and LoadBool give their defaults while
		// LoadString returns abc.
		Assert.Equal(3, GameData.LoadInt("Test.Word", 3));
		Assert.False(GameData.LoadBool("Test.Word", false));
		Assert.Equal("abc", GameData.LoadString("Test.Word", null));
	}
}
