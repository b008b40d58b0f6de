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

	[Fact]
	public void TheProloguePlaysItsMusicPagesItsStoryAndGrantsThreeHerbsEachStart()
	{
		Game.Start("Prologe");
		Assert.Equal("BGM/prologue", SoundManager.Instance.bgmSource.clip.name);
		Assert.Contains("TextBox/talkText: ここは地下闘技場のある小さな村。", Game.Run("show"));
		Assert.Contains("TextBox/talkText: 勇者よ、村へ向かい村長の話を聞くのだ。", Game.Run("call TextBox.PressBoxButton", "call TextBox.PressBoxButton", "show"));
		Assert.True(CommonCanvas.isSomeThingPanelOpen);
		Assert.DoesNotContain("talkText", Game.Run("call TextBox.PressBoxButton", "wait 0.5", "show"));
		Assert.False(CommonCanvas.isSomeThingPanelOpen);
		Assert.Equal(3, Game.Save.itemSaveDataList[0].haveAmount);

		Game.Start("Prologe", restart: true);
		Assert.Equal(6, Game.Save.itemSaveDataList[0].haveAmount);
	}

	[Fact]
	public void WhatTheGameHoldsIsSavedOnQuitAndThereAgainAfterARestart()
	{
		Game.Start("Home");
		Game.Save.moneyData.gold = 123;
		Game.Save.heroSaveData.pointList[2] = 4;
		Game.Run("quit");

		Game.Start("Home", restart: true);
		Assert.Equal(123, Game.Save.moneyData.gold);
		Assert.Equal(4, Game.Save.heroSaveData.pointList[2]);
		Assert.Contains("Header/goldText: 123", Game.Run("show"));
	}
}
