/*
 * Drives the home screen's menus end to end. Each test prepares a save, restarts the program at
 * Home, then types commands that call panel methods, tap or wait, and checks the printed scene
 * dump, live objects and the save. Home writes the prepared save before restarting, so the values
 * are loaded from disk as a player's save would be; tests that call Game.Start alone change the
 * live save instead. The FuriwakePanel and SoubiPanel calls act on a panel that the status panel
 * opens, so CommonCanvas openers come first.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests
{
	static HeroSaveData H => Game.Save.heroSaveData;
	static HeroStatus St => Hero.s_hero.status;

	// A save prepared as play would leave it, then a program start at Home.
	static void Home(Action<SaveData> prep)
	{
		Game.Start("Home");
		prep(Game.Save);
		// Without this write, the restart below would load the save as it was before prep ran.
		Game.Save.Save();
		Game.Start("Home", restart: true);
	}

	/// <summary>
	/// Throws if fewer than i + 1 objects of T are alive, so a missing panel or row fails the test
	/// here.
	/// </summary>
	static T Find<T>(int i = 0) where T : Object => Object.FindObjectsOfType<T>()[i];

	/// <summary>
	/// Prefixes each command, so F("PressDecideButton") types "call
	/// FuriwakePanel.PressDecideButton".
	/// </summary>
	static string F(params string[] calls) => Game.Run(calls.Select(c => "call FuriwakePanel." + c).ToArray());

	static FuriwakePanel Open()
	{
		// The points panel is reached through the status panel, and Init is called on it before
		// its fields are read.
		Game.Run("call CommonCanvas.OpenStatusPanel", "call FuriwakePanel.Init");
		return Find<FuriwakePanel>();
	}

	[Fact]
	public void StatusPanelShowsTheHeroAndFuriwakeChangesSavedPointsAndStats()
	{
		// 600 experience gives Lv.21, and the free points are (21 - 1) * 3 = 60, as pointText
		// shows.
		Home(s => { s.heroSaveData.totalExp = 600; s.moneyData.redCrystal = 6; });
		string o = Game.Run("call CommonCanvas.OpenStatusPanel", "show");
		foreach (string t in new[] { "levelText: Lv.21", "pointText: 60", "atkText: 6", "hpText: 120/120", "bukiText: 木の剣", "bouguText: 布の服" })
			Assert.Contains("StatusPanel/" + t, o);
		// Traced on 60 points: two pluses and one minus leave 1 on stat 1 and 59 free; half on
		// stat 0 then moves 59 / 2 = 29, which leaves 30.
		F("Init", "PressPlusButton 1", "PressPlusButton 1", "PressMainasuButton 1", "PressHalfButton 0");
		// Holding plus on stat 2 for one second repeats the press until 10 are added, so 20 stay
		// free, as furiwakePoint shows after the decide.
		Game.Run("call FuriwakePanel.PushDown 2", "wait 1", "call FuriwakePanel.PushUp 2");
		F("PressDecideButton");
		Assert.Equal(new[] { 29, 1, 10, 0, 0 }, H.pointList);
		Assert.Equal(20, H.furiwakePoint);
		o = Game.Run("show");
		Assert.Contains("StatusPanel/atkText: 9", o);
		Assert.Contains("StatusPanel/pointText: 20", o);
		Assert.Equal(23, St.def);

		// Reset returns all 40 spent points, bringing the free points back to 60, and takes 5 of
		// the 6 red crystals.
		F("PressResetButton");
		Assert.Equal(new int[5], H.pointList);
		Assert.Equal(60, H.furiwakePoint);
		Assert.Equal(1, Game.Save.moneyData.redCrystal);
		Assert.Contains("StatusPanel/atkText: 6", Game.Run("call FuriwakePanel.SelfClose", "show"));
	}

	[Fact]
	public void FuriwakeHalvesDownRepeatsOnHoldAndOnlyDecideSaves()
	{
		// Only 7 paid points at level 1. In this state the reset button is hidden and decide is
		// disabled.
		Home(s => s.heroSaveData.kakinFuriwakePoint = 7);
		var f = Open();
		Assert.False(f.FuriwakeResetButton.activeSelf);
		Assert.False(f.decideButton.interactable);
		// Half moves 7 / 2 = 3, rounded down, and leaves 4.
		F("PressHalfButton 0");
		Assert.Equal("4", f.pointAmoutText.text);
		Assert.Equal("+3", f.addStatusTextList[0].text);
		F("PushDown 1");
		// After half a second the hold has not yet repeated. By one and a half seconds it has
		// moved all 4 remaining points.
		Game.Run("wait 0.5");
		Assert.Equal("4", f.pointAmoutText.text);
		Game.Run("wait 1");
		Assert.Equal("0", f.pointAmoutText.text);
		Assert.Equal("+4", f.addStatusTextList[1].text);
		// With no free points left, plus and half are disabled; stat 0 stands for the others.
		Assert.False(f.plusButtonList[0].interactable || f.halfButtonList[0].interactable);
		// Holding minus on stat 0 for 1.5 seconds gives back all 3 of its points, and its minus
		// button is then disabled.
		F("PushUp 1", "PushDownMainasu 0");
		Game.Run("wait 1.5");
		F("PushUpMainasu 0");
		Assert.Equal("3", f.pointAmoutText.text);
		Assert.False(f.mainasuButtonList[0].interactable);
		Assert.True(f.plusButtonList[0].interactable && f.halfButtonList[0].interactable && f.decideButton.interactable);
		// Nothing reaches the save before the decide button.
		Assert.Equal(new int[5], H.pointList);
		// Init reloads the saved split, so it undoes the plus pressed after decide: 4 on stat 1
		// and 3 free.
		F("PressDecideButton", "PressPlusButton 2", "Init");
		Assert.Equal(new[] { 0, 4, 0, 0, 0 }, H.pointList);
		Assert.Equal("3", f.pointAmoutText.text);
		Assert.Equal("+0", f.addStatusTextList[2].text);
		Assert.Equal(18, St.atk);

		// With 4 red crystals, fewer than the 5 the reset took above, the reset button shows but
		// cannot be pressed.
		Home(s => { s.heroSaveData.totalExp = 600; s.moneyData.redCrystal = 4; });
		f = Open();
		Assert.True(f.FuriwakeResetButton.activeSelf);
		Assert.False(f.FuriwakeResetButton.GetComponent<Button>().interactable);
	}

	[Fact]
	public void SoubiPanelEquipsThePressedGearGreysTooHighGearAndStatsFollowOnClose()
	{
		// 100 experience is level 8. Sword 0 is owned from the start and swords 1 and 2 are
		// granted, which gives three rows.
		Home(s => { s.heroSaveData.totalExp = 100; s.bukiSaveDataList[1].getBoolInt = 1; s.bukiSaveDataList[2].getBoolInt = 1; });
		string o = Game.Run("call CommonCanvas.OpenStatusPanel", "call SoubiPanel.Init 0", "show");
		Assert.Contains("SoubiPanel/title: 武器", o);
		var rows = Object.FindObjectsOfType<SoubiContentButton>();
		Assert.Equal(3, rows.Length);
		// The equipped row cannot be pressed, and a sword above the hero's level is greyed out
		// with a zero red channel.
		Assert.False(rows[0].GetComponent<Button>().interactable);
		Assert.False(rows[2].GetComponent<Button>().interactable);
		Assert.Equal(0f, rows[2].GetComponent<Image>().color.r);
		// Pressing row 1 equips sword 1 and makes row 0 pressable again.
		Game.Run("call SoubiContentButton.1.PressSelf");
		Assert.Equal(1, H.buki_number);
		Assert.True(rows[0].GetComponent<Button>().interactable);
		o = Game.Run("call SoubiPanel.SelfClose", "show");
		Assert.Contains("StatusPanel/bukiText: 鉄の剣", o);
		Assert.Contains("StatusPanel/atkText: 15", o);
		Assert.Contains("StatusPanel/speedText: 1.00", o);
		// The armour list (Init 1) has a single row, because only the starting armour is owned.
		Assert.Single(Game.Run("wait 0.1", "call SoubiPanel.Init 1", "show").Split('\n'), l => l.Contains("SoubiContent(Clone)/soubiName"));
	}

	[Fact]
	public void SoubiStatusGrowsTenPercentOfTheBasePerPlusRoundedDown()
	{
		Home(s => {
			s.bukiSaveDataList[2].getBoolInt = 1;
			s.bukiSaveDataList[2].plusAmount = 3;
			s.bouguSaveDataList[0].plusAmount = 1;
			s.heroSaveData.buki_number = 2;
		});
		// The restart applies sword 2 at +3 and armour 0 at +1 to the hero's stats.
		Assert.Equal((61, 3, 7, 148L), (St.atk, St.def, St.luck, St.maxHp));
		string o = Game.Run("call CommonCanvas.OpenStatusPanel", "call SoubiPanel.Init 0", "show");
		Assert.Contains("SoubiContent(Clone)/plusAmountText: +3", o);
		Assert.Contains("SoubiContent(Clone)/atkText: 58", o);
		Assert.Contains("SoubiContent(Clone)/hpText: 26", o);
		Assert.Contains("SoubiContent(Clone)/spText: 3", o);
		// Weapons only: the +3 sword is the one row with a plus text.
		Assert.Single(o.Split('\n'), l => l.Contains("plusAmountText"));
	}

	[Fact]
	public void ItemPanelHealsGivesExperienceAndDropsEmptyRows()
	{
		Game.Start("Home");
		var items = Game.Save.itemSaveDataList;
		(items[0].haveAmount, items[1].haveAmount, items[2].haveAmount) = (2, 1, 1);
		St.nowHp = 10;
		// Using item 0 heals 50 (10 to 60) and leaves X 1.
		Assert.Contains("ItemContent(Clone)/itemAmountText: X 1", Game.Run("call CommonCanvas.OpenItemPanel", "call ItemContent.0.PressUse", "show"));
		Assert.Equal(60, St.nowHp);
		// The second use empties item 0, so its row goes and index 0 refers to the next item from
		// then on.
		Game.Run("call ItemContent.0.PressUse");
		Assert.Equal(110, St.nowHp);
		St.nowHp = 10;
		// This is item 1, which heals up to maxHp.
		Game.Run("call ItemContent.0.PressUse");
		Assert.Equal(St.maxHp, St.nowHp);
		// Item 2 gives 100 experience, which is level 8.
		Game.Run("call ItemContent.0.PressUse");
		Assert.Equal(100, H.totalExp);
		Assert.Equal(8, St.level);
		Assert.DoesNotContain("ItemContent(Clone)", Game.Run("show"));
		// After a restart reloads the save, the item list is still empty.
		Game.Start("Home", restart: true);
		Assert.DoesNotContain("ItemContent(Clone)", Game.Run("call CommonCanvas.OpenItemPanel", "show"));
	}

	[Fact]
	public void KaidanListsOpenedMapsMarksNewOnesAndUraModeStrengthensEnemies()
	{
		// With mapRank 2, maps 0 and 1 are listed, and only Map1, at pressMapRank 1, is marked
		// new.
		Home(s => { s.mapRank = 2; s.pressMapRank = 1; });
		string o = Game.Run("call CommonCanvas.OpenKaidanPanel", "show");
		Assert.Contains("Map1/newImageObject: NEW", o);
		Assert.DoesNotContain("Map0/newImageObject", o);
		Assert.DoesNotContain("Map2", o);
		Assert.False(Find<KaidanPanel>().uraButton.activeSelf);
		// Entering map 1 loads Game2 and raises pressMapRank to 2.
		Game.Run("call KaidanContent.1.PressButton", "wait 1");
		Assert.Equal("Game2", Engine.SceneName);
		Assert.Equal(2, Game.Save.pressMapRank);

		// At the starting eventRank the ura button is hidden; eventRank 8 lets OpenUra be used.
		Game.Save.eventRank = 8;
		Game.Save.mapRank = 3;
		Assert.DoesNotContain("newImageObject", Game.Run("call CommonCanvas.OpenKaidanPanel", "call KaidanPanel.OpenUra", "show"));
		Game.Run("call KaidanContent.0.PressButton", "wait 1");
		Assert.Contains("Header/stageNameText: 裏・北の森", Game.Run("show"));
		// Ura enemies have atk of 300 or more, while normal ones stay below 300.
		Assert.All(Object.FindObjectsOfType<Enemy>(), e => Assert.True(e.status.atk >= 300));
		// The mode is the map entered's: a list shown and closed leaves it, and the village is never ura.
		Game.Run("call CommonCanvas.OpenKaidanPanel", "call KaidanPanel.SelfClose");
		Assert.True(CommonCanvas.isUraBool);
		Assert.Contains("Header/stageNameText: はじまりの村", Game.Run("wait 0.5", "tap -6 0", "wait 3", "show"));
		// Entering normal map 0, then opening and closing the ura list without choosing, leaves
		// normal mode.
		Game.Run("call CommonCanvas.OpenKaidanPanel", "call KaidanContent.0.PressButton", "wait 1", "call CommonCanvas.OpenKaidanPanel", "call KaidanPanel.OpenUra", "call KaidanPanel.SelfClose");
		Assert.False(CommonCanvas.isUraBool);
		Assert.Contains("Header/stageNameText: 北の森", Game.Run("show"));
		Assert.All(Object.FindObjectsOfType<Enemy>(), e => Assert.True(e.status.atk < 300));
	}

	[Fact]
	public void TenseiObjectTalksBelowLevel100AndRebirthRestartsAtLevel1()
	{
		Game.Start("Home");
		// Below level 100, tapping the altar only shows its talk.
		Assert.Contains("TextBox/talkText: ここは転生の祭壇。", Game.Run("tap -8.4 0", "wait 4", "show"));
		Home(s => s.heroSaveData.totalExp = 20000000);
		int level = St.level;
		Assert.True(level >= 100);
		// The bonus is the level divided by 10, rounded down.
		Assert.Contains("TenseiPanel/bonusText: 転生ボーナス +" + level / 10, Game.Run("tap -8.4 0", "wait 4", "show"));
		// Rebirth sets the hero to Lv.1 at once and counts one rebirth, and a restart keeps both.
		Assert.Contains("Hero/heroLevelText: Lv.1\n", Game.Run("call TenseiPanel.Tensei", "show"));
		Assert.Equal(1, Game.Save.tenseiCount);
		Game.Start("Home", restart: true);
		Assert.Equal((1, 1), (St.level, Game.Save.tenseiCount));
	}

	[Fact]
	public void RebirthReturnsSpentPointsAndAddsALevelBonus()
	{
		Home(s => {
			s.heroSaveData.totalExp = 20000000;
			s.heroSaveData.pointList = new[] { 5, 5, 0, 0, 2 };
			s.heroSaveData.kakinFuriwakePoint = 4;
			s.heroSaveData.tenseiFuriwakePoint = 3;
		});
		// Taken from the level before rebirth.
		int bonus = St.level / 10;
		Game.Run("tap -8.4 0", "wait 4", "call TenseiPanel.Tensei");
		Assert.Equal(new int[5], H.pointList);
		Assert.Equal(0, H.totalExp);
		Assert.Equal(3 + bonus, H.tenseiFuriwakePoint);
		// The 12 spent points are returned, so at level 1 the free points are 0 + 4 paid + (3 +
		// bonus) rebirth points.
		Assert.Equal(7 + bonus, H.furiwakePoint);
		Assert.Equal((6, 120L), (St.atk, St.maxHp));
		Game.Start("Home", restart: true);
		Assert.Equal(7 + bonus, H.furiwakePoint);
	}

	/// <summary>
	/// The current player's row is tinted, and other rows are white.
	/// </summary>
	static Color Row(int i) => Find<RankingContent>(i).GetComponent<Image>().color;

	[Fact]
	public void RankingSendsTheHerosRowAndShowsASecondPlayerInOrder()
	{
		Home(s => s.heroSaveData.totalExp = 600);
		string o = Game.Run("tap 6 2.4", "wait 4", "show");
		Assert.Contains("RankingContent(Clone)/levelText: Lv.21", o);
		Assert.NotEqual(Color.white, Row(0));

		// A new data folder keeps the NCMB_STORE file, since restart does not reset it, so a
		// second player shares the same ranking.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
		Game.Start("Home", restart: true);
		// Rebirths rank first, so this Lv.1 player with one rebirth is listed above the Lv.21 one.
		Game.Save.tenseiCount = 1;
		o = Game.Run("tap 6 2.4", "wait 4", "show");
		int a = o.IndexOf("noText: 1位\n"), b = o.IndexOf("levelText: Lv.1\n"), c = o.IndexOf("noText: 2位\n"), d = o.IndexOf("levelText: Lv.21\n");
		Assert.True(a >= 0 && a < b && b < c && c < d, o);
		Assert.Contains("tenseiText: 転生1回", o);
		Assert.NotEqual(Color.white, Row(0));
		Assert.Equal(Color.white, Row(1));
	}

	[Fact]
	public void RankingOrdersByRebirthsThenLevelAndKeepsTheTop100()
	{
		Game.Start("Home");
		// Rebirths are i % 3: 34 rows have two (i = 2..101) and 35 have one, which leaves 31
		// places for zero-rebirth rows by level 102, 99, down to 12. So p101 leads and p12 is
		// 100th.
		for (int i = 0; i < 104; i++)
			MbaasManager.SendHeroData(new TourokuHeroData { level = i, tenseiCount = i % 3, heroName = "p" + i, userId = "u" + i });
		Game.Run("tap 6 2.4", "wait 4");
		var rows = Object.FindObjectsOfType<RankingContent>();
		Assert.Equal(100, rows.Length);
		Assert.Equal(("p101", "転生2回"), (rows[0].nameText.text, rows[0].tenseiText.text));
		Assert.Equal(("p12", "100位"), (rows[99].nameText.text, rows[99].noText.text));
		for (int i = 1; i < 100; i++) {
			var (p, q) = (MbaasManager.dataList[i - 1], MbaasManager.dataList[i]);
			Assert.True(p.tenseiCount > q.tenseiCount || p.tenseiCount == q.tenseiCount && p.level >= q.level);
		}
	}

	[Fact]
	public void SettingChangesVolumesAndDataResetStartsANewSave()
	{
		Game.Start("Home");
		string id = Game.Save.userId;
		Assert.Contains("SettingPanel/bgmText: 10", Game.Run("call CommonCanvas.OpenSettingPanel", "show"));
		// BGM goes from 10 to 7. SE stops at 10, so +1 changes nothing and two minuses leave 8.
		// Volume is the value / 10.
		string o = Game.Run("call Setting.ChangeBGM -1", "call Setting.ChangeBGM -1", "call Setting.ChangeBGM -1", "call Setting.ChangeSE 1",
			"call Setting.ChangeSE -1", "call Setting.ChangeSE -1", "wait 0.1", "show");
		Assert.Contains("SettingPanel/bgmText: 7", o);
		Assert.Contains("SettingPanel/seText: 8", o);
		Assert.Equal(0.7f, SoundManager.Instance.bgmSource.volume, 3);
		Assert.Equal(0.8f, SoundManager.Instance.seSource.volume, 3);
		// After the reset, the next panel open quits, and HasQuit stops Run from typing further
		// commands.
		Game.Run("call Hero.Reset", "call CommonCanvas.OpenItemPanel");
		Assert.True(Engine.HasQuit);
		// With the same folder kept, Title moves on to the prologue as in a first play, and a new
		// userId shows the save was cleared.
		Game.Start(restart: true);
		Game.Run("wait 1.2");
		Assert.Equal("Prologe", Engine.SceneName);
		Assert.NotEqual(id, Game.Save.userId);
	}
}
