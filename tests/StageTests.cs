/*
 * Checks play in the stage and home scenes: entering a stage, walking, fights, drops, death,
 * bosses and magic, plus the status and damage formulas behind them. Scene tests start a scene,
 * set live hero, enemy or save fields, then type taps and waits and read the dump, positions and
 * fields. Points writes the hero's point split and recomputes its status, and Beat uses it before
 * walking the hero into a boss. Formula tests call Hero, EnemyStatus and GoldTextObject methods
 * with chosen numbers. Random checks run a method many times and accept wide ranges, since each
 * start seeds Random once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
	static Hero H => Hero.s_hero;
	static MoneyData M => Game.Save.moneyData;
	/// <summary>
	/// Returns the first enemy with that object name, and throws if there is none.
	/// </summary>
	static Enemy En(string n) => Object.FindObjectsOfType<Enemy>().First(e => e.name == n);
	static string Sprite(Enemy e) => e.childImage.GetComponent<SpriteRenderer>().sprite.name;
	static bool DeathPanel => CommonCanvas.s_commonCanvas.heroDeathPanel.gameObject.activeSelf;
	static void Has(string o, params string[] s) { foreach (string x in s) Assert.Contains(x, o); }
	static void Points(params int[] p)
	{
		Game.Save.heroSaveData.pointList = p;
		// Recomputed at once, so the stats match the new points without a scene change.
		H.status.HeroStatusInit();
	}

	[Fact]
	public void EnteringAStage()
	{
		Game.Start("Home");
		// mapRank 1 and eventRank 8 give access to the ura forest; the ad count starts at 4, and
		// one owned friend can be summoned.
		Game.Save.mapRank = 1;
		Game.Save.eventRank = 8;
		Game.Save.koukokuAmount = 4;
		Game.Save.friendDataList[0].getBoolInt = 1;
		// The friend is summoned at Home before leaving, so it enters the stage with the hero at
		// the origin.
		string o = Game.Run("call CommonCanvas.OpenFriendPanel", "call FriendContent.0.PressSammonButton", "call FriendPanel.SelfClose", "wait 0.5",
			"tap -2 0", "wait 1", "call CommonCanvas.OpenKaidanPanel", "call KaidanPanel.OpenUra", "call KaidanContent.0.PressButton", "wait 0.5", "show");
		Assert.Equal("Game1", Engine.SceneName);
		Has(o, "Interstitial ad would show here", "StageLogoText: 裏・北の森", "Header/stageNameText: 裏・北の森", "Hero at 0.0,0.0", "Friend at 0.0,0.0", "sound: BGM/field");
		Assert.True(CommonCanvas.s_commonCanvas.uraEffectPanel.activeSelf);
		// On this entry the ad count passed 5 and the interstitial line was printed.
		Assert.True(Game.Save.koukokuAmount > 5);

		o = Game.Run("call CommonCanvas.OpenKaidanPanel", "call KaidanContent.0.PressButton", "wait 0.5", "show");
		Has(o, "Header/stageNameText: 北の森");
		// A second entry, normal this time, shows no ad and turns the ura effect off.
		Assert.DoesNotContain("Interstitial", o);
		Assert.False(CommonCanvas.s_commonCanvas.uraEffectPanel.activeSelf);
	}

	[Fact]
	public void WalkingAtTheHerosSpeed()
	{
		Game.Start("Home");
		// 89 points on stat 3 set the walking speed used below.
		Points(0, 0, 0, 89, 0);
		Game.Run("tap 0 3", "wait 0.5");
		Assert.Equal(9, H.touchPoint.stateNumber);
		float y = H.transform.position.y;
		Assert.InRange(y, 1.6f, 1.9f);
		Game.Run("call CommonCanvas.OpenStatusPanel", "wait 1");
		// While the status panel is open the hero does not move: y is unchanged after a second.
		Assert.Equal(y, H.transform.position.y);
		// After the panel closes, the same tap resumes the walk, two presses close the text box,
		// and the hero ends between y 2 and 2.15.
		Game.Run("call StatusPanel.SelfClose", "wait 0.5", "tap 0 3", "wait 1", "call TextBox.PressBoxButton", "call TextBox.PressBoxButton", "wait 1");
		Assert.InRange(H.transform.position.y, 2f, 2.15f);
		// A tap elsewhere switches the touch state.
		Game.Run("tap -3 2", "wait 0.2");
		Assert.Equal(3, H.touchPoint.stateNumber);
	}

	[Fact]
	public void BattleByRangeAndBody()
	{
		Game.Start("Game1");
		Enemy e = En("Enemy1");
		// At x 2.6 only the bodies touch: the enemy hurts the hero but is not in the hero's hit
		// list, so its hp is untouched.
		Game.Run("tap 2.6 0", "wait 4");
		Assert.True(e.isHitedHero);
		Assert.Empty(H.hitEnemyList);
		Assert.True(H.status.nowHp < H.status.maxHp);
		Assert.Equal(e.status.defaultHp, e.status.hp);
		// At x 3.5 the enemy is in range and both sides take damage. Its bar scales to hp / maxHp.
		string o = Game.Run("tap 3.5 0", "wait 2.5", "show");
		Assert.Contains(e, H.hitEnemyList);
		Assert.True(e.status.hp < e.status.defaultHp);
		Assert.Equal((float)e.status.hp / e.maxHp, e.hpBar.localScale.x, 3);
		Assert.True(H.heroHpBar.localScale.x < 1);
		Assert.True(H.heroAtkBar.localScale.x > 0);
		Assert.True(e.transform.FindChild("AtkBarBG/AtkBar").localScale.x > 0);
		Has(o, "TextPool/DamageText(Clone)/goldText: ");
	}

	[Fact]
	public void EnemyDefeatAndRespawn()
	{
		Game.Start("Game1");
		Enemy e = En("Enemy1");
		// dropRate 100 and hp 1 make one hit kill the enemy and drop an item.
		e.dropRate = 100;
		e.status.hp = 1;
		int exp = e.status.exp;
		Game.Save.heroSaveData.totalExp = 9;
		M.gold = 999999990;
		string o = Game.Run("tap 3.5 0", "wait 3", "show");
		// The enemy's exp is added, and furiwakePoint is (level - 1) * 3, since no points are
		// spent.
		Assert.Equal(9 + exp, Game.Save.heroSaveData.totalExp);
		Assert.True(H.status.level > 1);
		Assert.Equal(H.status.level * 3 - 3, Game.Save.heroSaveData.furiwakePoint);
		Assert.Equal(999999999, M.gold);
		Has(o, "Header/goldText: 999999999", "BlueMetal(Clone) at 4.0,0.0");
		// The collider is off while the enemy is dead. After 8 seconds the enemy respawns from one
		// of three templates at full hp.
		Assert.False(e.GetComponent<Collider2D>().enabled);
		Game.Run("wait 8");
		Assert.True(e.GetComponent<Collider2D>().enabled);
		Assert.True(e.transform.FindChild("EnemyHani").GetComponent<Collider2D>().enabled);
		Assert.Contains(Sprite(e), new[] { "Enemy/Slime", "Enemy/Bat", "Enemy/MetalSlime" });
		Assert.Equal(e.status.defaultHp, e.maxHp);

		Game.Start("Game3");
		e = En("Enemy0");
		// The Game3 enemy is matched to its template by sprite; on floor 3 it has three times the
		// hp and twice the atk.
		var t = GameMaster.s_randamEnemyList1.Append(GameMaster.s_rareEnemy).Select(g => g.GetComponent<Enemy>()).First(x => Sprite(x) == Sprite(e));
		Assert.Equal(t.status.defaultHp * 3, e.status.defaultHp);
		Assert.Equal(t.status.atk * 2, e.status.atk);
		Assert.Equal(600, En("Boss").status.hp);
	}

	[Fact]
	public void HeroDeathContinueAndHome()
	{
		Game.Start("Game1");
		M.gold = 101;
		M.redCrystal = 1;
		H.status.nowHp = 1;
		// With one hp the fight kills the hero, and 101 gold drops to 50.
		Game.Run("tap 3.5 0", "wait 4");
		Assert.True(DeathPanel);
		Assert.Equal(50, M.gold);
		// Continue does nothing right after death. Four seconds later it spends the crystal and
		// restores the lost gold and full hp.
		Game.Run("call HeroDeathPanel.Continue");
		Assert.True(DeathPanel);
		Game.Run("wait 4", "call HeroDeathPanel.Continue", "wait 0.5");
		Assert.Equal((0, 101), (M.redCrystal, M.gold));
		Assert.Equal(H.status.maxHp, H.status.nowHp);
		Assert.False(DeathPanel);

		H.status.nowHp = 1;
		Game.Run("wait 3");
		// A friend row is marked dead so the return home can be checked to revive it.
		var row = CommonCanvas.s_commonCanvas.friendPanel.contentList[0];
		row.isDeath = true;
		// Going home keeps the halved gold and heals the hero.
		Game.Run("wait 2", "call HeroDeathPanel.TranditionHome", "wait 1.5");
		Assert.Equal("Home", Engine.SceneName);
		Assert.Equal(50, M.gold);
		Assert.Equal(H.status.maxHp, H.status.nowHp);
		Assert.False(row.isDeath);
	}

	// The hero, strong enough, walks from beside the boss into it, reads its talk and beats it.
	static string Beat(string boss, float y)
	{
		// With 30 points on stat 1 and the boss at 5 hp, the walk into the boss ends the fight.
		// The first show captures the opening talk, and two presses pass it before the second
		// show.
		Points(0, 30, 0, 0, 0);
		En(boss).status.hp = 5;
		H.transform.position = new Vector3(8.5f, y, 0);
		return Game.Run("call TextBox.PressBoxButton", "wait 0.5", "tap 9.5 " + y, "wait 1", "show", "call TextBox.PressBoxButton", "call TextBox.PressBoxButton", "wait 2", "show");
	}

	[Fact]
	public void BossesTalkAndDropOnce()
	{
		Game.Start("Game1");
		Has(Beat("Boss", 0), "talkText: よくぞ来た、勇者よ。", "talkText: ぐふっ……見事だ……。", "RedCrystal(Clone) at 10.0,0.0");
		// Beating the first boss raises eventRank to 1.
		Assert.Equal(1, Game.Save.eventRank);
		// Set to 7 and saved so that Game3's event boss and last boss are there after the restart.
		Game.Save.eventRank = 7;
		Game.Save.Save();

		Game.Start("Game3", restart: true);
		Has(Beat("EventBoss", 4), "talkText: ぐふっ……見事だ……。", "RedCrystal(Clone) at 10.0,4.0");
		Assert.Equal(1, Game.Save.eventBossCrystalBoolIntList[1]);
		Beat("LastBoss", -4);
		// Beating the last boss raises eventRank to 8.
		Assert.Equal(8, Game.Save.eventRank);

		Game.Start("Game1", restart: true);
		// Fought again, the boss still talks but drops no crystal, and eventRank stays 8.
		string o = Beat("Boss", 0);
		Has(o, "talkText: ぐふっ……見事だ……。");
		Assert.DoesNotContain("RedCrystal(Clone)", o);
		Assert.Equal(8, Game.Save.eventRank);
		Game.Start("Game3", restart: true);
		// At eventRank 8 the last boss is not placed in Game3.
		Assert.DoesNotContain("LastBoss at", Game.Run("show"));
	}

	[Fact]
	public void PickUps()
	{
		Game.Start("Game1");
		// The pick-ups at (-3, 2.5) and (-3, -2.5) give 1 red and 5 blue; the press closes the
		// first message before the second walk.
		string o = Game.Run("tap -3 2.5", "wait 2.5", "show", "call TextBox.PressBoxButton", "wait 0.5", "tap -3 -2.5", "wait 3", "show");
		Has(o, "talkText: <color=red>赤の秘石</color>を1個手に入れた。", "talkText: <color=blue>ブルーメタル</color>を5個手に入れた。");
		Assert.Equal((1, 5), (M.redCrystal, M.blueCrystal));
		// After the restart the blue treasure is gone, while a RedCrystalDrop is still listed.
		Game.Start("Game1", restart: true);
		o = Game.Run("show");
		Has(o, "RedCrystalDrop");
		Assert.DoesNotContain("TreasureBlue", o);
	}

	[Fact]
	public void MagicAimCastAndCoolDown()
	{
		Game.Start("Game1");
		// A second press cancels aiming, so the tap then walks the hero down and no panel is open.
		Game.Run("call MagicRay.PressMagicButton", "call MagicRay.PressMagicButton", "wait 0.5", "tap 0 -1", "wait 1");
		Assert.True(H.transform.position.y < -0.5f);
		Assert.False(CommonCanvas.isSomeThingPanelOpen);
		// A tap on something of the enemies' layer that is no enemy leaves the magic aimed.
		var rock = new GameObject("Rock") { layer = Scenes.ENEMY_LAYER };
		rock.transform.position = new Vector3(-5, 3, 0);
		rock.AddComponent<Collider2D>();
		// The tap on the rock is ignored and aiming stays, so the tap at (10, 0) casts. After 0.3
		// seconds no damage has landed and magicText reads 99.
		string o = Game.Run("call MagicRay.PressMagicButton", "tap -5 3", "wait 0.1", "tap 10 0", "wait 0.3", "show");
		Assert.DoesNotContain("DamageText", o);
		Has(o, "magicText: 99");
		o = Game.Run("wait 5", "show");
		// Within 5 more seconds there are more than eight damage texts, and the boss loses hp.
		Assert.True(o.Split("DamageText(Clone)/goldText").Length > 8);
		Assert.True(En("Boss").status.hp < 200);
		// About 100 seconds after the cast, the button reads MAGIC again.
		Has(Game.Run("wait 95", "show"), "magicText: MAGIC");
	}

	[Fact]
	public void WayHome()
	{
		Game.Start("Game1");
		string o = Game.Run("tap -6 0", "wait 4", "show");
		Assert.Equal("Home", Engine.SceneName);
		// Walking off the left of Game1 loads Home, keeps floor 1 and places the hero at (8, 0).
		Assert.Equal(1, GameMaster.s_floorInt);
		Has(o, "Hero at 8.0,0.0");
	}

	[Fact]
	public void AttackDamageElementCritical()
	{
		Game.Start("Game1");
		Enemy e = En("Enemy1");
		EnemyStatus es = e.status;
		HeroStatus s = H.status;
		s.atk = 100; s.luck = 1;
		es.luck = 1; es.def = 10;
		// atk 100 on def 10 lands near 500, and on def 199 near 50. Enemy luck 101 against the
		// hero's 1 returns -1.
		Assert.InRange(H.AtkCalc(e), 450, 550);
		es.def = 199;
		Assert.InRange(H.AtkCalc(e), 45, 55);
		es.luck = 101;
		Assert.Equal(-1, H.AtkCalc(e));

		// Elements 1 on 3, 3 on 2 and 2 on 1 give 1.2, the reverse pairs 0.8, and the same element
		// or element 0 gives 1.
		Assert.Equal(new[] { 1.2f, 1.2f, 1.2f, .8f, .8f, .8f, 1, 1 }, new[] { (1, 3), (3, 2), (2, 1), (3, 1), (2, 3), (1, 2), (2, 2), (0, 1) }.Select(z => H.ZokuseiAtkCalc(z.Item1, z.Item2)));

		es.luck = 1;
		// At equal luck 1 there is no critical in 200 tries; at luck 1881 every try is one.
		Assert.DoesNotContain(true, Enumerable.Range(0, 200).Select(i => H.CriCalc(e)));
		s.luck = 1881;
		Assert.DoesNotContain(false, Enumerable.Range(0, 200).Select(i => H.CriCalc(e)));

		// Damage taken: atk 50 on def 9 is 50 * 0.5 * 41/15 (about 68), x1.2 for fire on wood, or (d + 1) * 3 on a critical.
		s.luck = 1; s.def = 9; s.defZokuseiNum = 3;
		es.atk = 50; es.zokuseiNum = 1;
		s.maxHp = s.nowHp = 100000;
		for (int i = 0; i < 30; i++) {
			long hp = s.nowHp;
			H.DamageCalc(e);
			long d = hp - s.nowHp;
			Assert.True(d >= 73 && d <= 90 || d >= 222 && d <= 273, "damage " + d);
		}
		s.luck = 1001;
		// With luck 1001 the hero takes damage on only 3 to 20 of 100 hits.
		Assert.InRange(Enumerable.Range(0, 100).Count(i => { long h = s.nowHp; H.DamageCalc(e); return s.nowHp < h; }), 3, 20);
		s.nowHp = 1; s.luck = 1;
		H.DamageCalc(e);
		// hp stops at 0, and the death panel opens.
		Assert.Equal(0, s.nowHp);
		Assert.True(DeathPanel);
	}

	[Fact]
	public void LevelAndFreePoints()
	{
		Game.Start("Game1");
		var d = Game.Save.heroSaveData;
		d.pointList = new[] { 2, 1, 0, 0, 0 };
		d.kakinFuriwakePoint = 2; d.tenseiFuriwakePoint = 5;
		d.totalExp = 9;
		H.CalcHeroLevel();
		// 9 experience is level 1, with 1 more needed.
		Assert.Equal((1, 1L), (H.status.level, H.nextLevelAmount));
		d.totalExp = 33;
		H.CalcHeroLevel();
		// 33 experience is level 4, with 13 more needed; free points are (4 - 1) * 3 + 2 paid + 5
		// rebirth - 3 spent = 13.
		Assert.Equal((4, 13L, 13), (H.status.level, H.nextLevelAmount, d.furiwakePoint));
	}

	[Fact]
	public void EnemyStatusInitUraAndEvent()
	{
		var t = new EnemyStatus { zokuseiNum = 2, defaultHp = 10, atk = 4, def = 3, speed = 1.5f, luck = 2, exp = 7, coin = 9 };
		var s = new EnemyStatus();
		object[] All() => new object[] { s.zokuseiNum, s.defaultHp, s.hp, s.atk, s.def, s.speed, s.luck, s.exp, s.coin, s.bossBool };
		// BossInit runs first, so the check below shows that Init clears bossBool.
		s.BossInit();
		s.Init(t);
		Assert.Equal(new object[] { 2, 10, 10L, 4, 3, 1.5f, 2, 7, 9, false }, All());
		CommonCanvas.isUraBool = true;
		s.Init(t);
		// In ura mode hp goes from 10 to 800, atk from 4 to 400, def from 3 to 300 and luck from 2
		// to 60; speed, exp and coin are unchanged.
		Assert.Equal(new object[] { 2, 800, 800L, 400, 300, 1.5f, 60, 7, 9, false }, All());
		CommonCanvas.isUraBool = false;
		s.EventInit(t, 2);
		// EventInit with 2 triples hp, doubles atk, def and luck, and raises exp from 7 to 18 and
		// coin from 9 to 18.
		Assert.Equal(new object[] { 2, 30, 30L, 8, 6, 1.5f, 4, 18, 18, false }, All());
	}

	[Fact]
	public void HeroStatusFromPointsAndGear()
	{
		Game.Start("Game1");
		// Sword 2 and armour 2 are initialised with 0 and 10 and equipped, so Points computes with
		// both.
		Soubi.s_soubi.bukiList[2].Init(0);
		Soubi.s_soubi.bouguList[2].Init(10);
		Game.Save.heroSaveData.buki_number = 2;
		Game.Save.heroSaveData.bougu_number = 2;
		Points(10, 5, 4, 9, 7);
		HeroStatus s = H.status;
		Assert.Equal(new object[] { 1360L, 1360, 63, 89, 23, 2, 3 }, new object[] { s.maxHp, s.hp, s.atk, s.def, s.luck, s.atkZokuseiNum, s.defZokuseiNum });
		// With 9 on stat 3 the speed is 1.2 - log10(13) / 1.5. With 100 on stat 3 it is 0.13.
		Assert.Equal(1.2f - Mathf.Log10(13) / 1.5f, s.speed, 4);
		Points(0, 0, 0, 100, 0);
		Assert.Equal(0.13f, s.speed);
	}

	[Fact]
	public void DamageTextUnits()
	{
		// The array holds pairs of input and expected output. Digits group into 万 (10^4), 億 (10^8)
		// and 兆 (10^12), and only the two largest units are kept: 123456789 reads 1億2345万.
		string[] d = { "1234", "1234", "123456", "12万3456", "123456789", "1億2345万", "123456789012", "1234億5678万", "1234567890123", "1兆2345億", "1" + new string('0', 52), "1?0000?" };
		for (int i = 0; i < d.Length; i += 2) Assert.Equal(d[i + 1], GoldTextObject.DamageTextChanger(d[i]));
	}

	[Fact]
	public void ReCreateTemplateChoice()
	{
		Game.Start("Game1");
		// Re-creates the enemy 400 times and records its sprite after each.
		string[] Roll(Enemy e) => Enumerable.Range(0, 400).Select(i => { e.ReCreate(); return Sprite(e); }).ToArray();
		var normal = Roll(En("Enemy1"));
		Assert.Equal(new[] { "Enemy/Bat", "Enemy/MetalSlime", "Enemy/Slime" }, normal.Distinct().OrderBy(x => x));
		// MetalSlime is the rare one: 8 to 40 of 400.
		Assert.InRange(normal.Count(x => x == "Enemy/MetalSlime"), 8, 40);
		// Enemy2 draws from the second list (Golem) plus the rare enemy.
		Assert.Equal(new[] { "Enemy/Golem", "Enemy/MetalSlime" }, Roll(En("Enemy2")).Distinct().OrderBy(x => x));
		GameMaster.s_randamEnemyList2 = new GameObject[0];
		// With the second list empty, only the rare enemy is left.
		Assert.DoesNotContain("Enemy/Golem", Roll(En("Enemy2")));
	}
}
