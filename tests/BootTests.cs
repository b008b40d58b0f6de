using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void TitleGoesToThePrologueForANewSaveAndHomeOnceHomeWasReached()
	{
		Game.Start();
		Game.Run("wait 0.9");
		Assert.Equal("Title", Engine.SceneName);
		Game.Run("wait 0.2");
		Assert.Equal("Prologe", Engine.SceneName);

		Game.Run("call TextBox.PressBoxButton", "call TextBox.PressBoxButton", "call TextBox.PressBoxButton", "wait 1", "tap 5 0", "wait 4");
		Assert.Equal("Home", Engine.SceneName);
		Assert.Equal(1, Game.Save.firstGame);

		Game.Start(restart: true);
		Game.Run("wait 1.2");
		Assert.Equal("Home", Engine.SceneName);
	}
}
