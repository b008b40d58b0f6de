/*
 * Boots the game through scripted commands and checks the scene reached, what the save holds and
 * what the screen shows. Game.Start with restart: true starts again over the save left by the run
 * before, so each test can check what survives a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void TitleGoesToThePrologueForANewSaveAndHomeOnceHomeWasReached()
	{
		Game.Start();
		// The title must still be up at 0.9 s and the prologue loaded by 1.1 s, so the switch
		// falls within that window.
		Game.Run("wait 0.9");
		Assert.Equal("Title", Engine.SceneName);
		Game.Run("wait 0.2");
		Assert.Equal("Prologe", Engine.SceneName);

		// Three presses page the story and close the box; after the tap at (5, 0) and four more
		// seconds, Home must be loaded and firstGame set to 1.
		Game.Run("call TextBox.PressBoxButton", "call TextBox.PressBoxButton", "call TextBox.PressBoxButton", "wait 1", "tap 5 0", "wait 4");
		Assert.Equal("Home", Engine.SceneName);
		Assert.Equal(1, Game.Save.firstGame);

		Game.Start(restart: true);
		// With firstGame now 1, the title leads straight to Home instead of the prologue.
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
		// Each start of the prologue adds three to item 0, so the restart below expects 3 + 3 = 6.
		Assert.Equal(3, Game.Save.itemSaveDataList[0].haveAmount);
		var st = Hero.s_hero.status;
		Assert.Equal((120L, 6, 3), (st.maxHp, st.atk, st.def));	// a new save's sword and clothes count

		Game.Start("Prologe", restart: true);
		Assert.Equal(6, Game.Save.itemSaveDataList[0].haveAmount);
	}

	[Fact]
	public void WhatTheGameHoldsIsSavedOnQuitAndThereAgainAfterARestart()
	{
		Game.Start("Home");
		Game.Save.moneyData.gold = 123;
		Game.Save.heroSaveData.pointList[2] = 4;
		// Quitting must write the save, since the restart reads the gold and the point back from
		// it.
		Game.Run("quit");

		Game.Start("Home", restart: true);
		Assert.Equal(123, Game.Save.moneyData.gold);
		Assert.Equal(4, Game.Save.heroSaveData.pointList[2]);
		Assert.Contains("Header/goldText: 123", Game.Run("show"));
	}

	[Fact]
	public void CallPressesOnlyAButtonThatIsShownAndInteractable()
	{
		Game.Start("Home");
		Game.Save.eventRank = 2;
		string before = JsonUtility.ToJson(Game.Save);
		// Of these seventeen calls, twelve must be refused as not on screen and PressPlusButton 0
		// as disabled; none may change the save or leave Home.
		string o = Game.Run("call KaidanContent.0.PressButton", "call TenseiPanel.Tensei", "call CommonCanvas.OpenKaidanPanel", "call KaidanPanel.OpenUra",
			"call KaidanContent.0.PressButton", "call KaidanPanel.SelfClose", "call DougaPanel.DougaStart", "call ReviewPanel.PressReview", "call ShopPanel.Buy 0",
			"call ItemShopPanel.Buy 1", "call RareShopPanel.Buy 0", "call HeroDeathPanel.TranditionHome", "call FriendPanel.ResetAllFriend", "call Hero.AddMoney 5",
			"call CommonCanvas.OpenStatusPanel", "call FuriwakePanel.Init", "call FuriwakePanel.PressPlusButton 0", "wait 1");
		Assert.Equal(12, o.Split('\n').Count(l => l.StartsWith("no button for ") && l.EndsWith(" on screen")));
		Assert.Contains("the button for FuriwakePanel.PressPlusButton 0 is disabled", o);
		Assert.Equal(("Home", before), (Engine.SceneName, JsonUtility.ToJson(Game.Save)));

		Game.Start("Game1", restart: true);
		Assert.Equal("no button for DougaPanel.Init on screen\n", Game.Run("call DougaPanel.Init"));	// the video is the village's
	}
}
