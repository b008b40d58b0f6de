/*
 * Checks companions end to end: recruiting one from an NPC in Home; summoning, swapping,
 * dismissing and upgrading them in the friend panel; how their stats and upgrade cost grow with
 * the plus count; and how they fight. Own, Fight and Look are the helpers the tests share: Own
 * sets up the save, Fight sets up a battle, and Look reads out the damage numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CompanionTests
{
	const string PRESS = "call FriendTextBox.PressBoxButton";
	static FriendTextBox Box => CommonCanvas.s_commonCanvas.friendTextBox;
	static FriendContent Row(int i) => CommonCanvas.s_commonCanvas.friendPanel.contentList[i];
	static FriendStatus Out => Friend.s_friend.friendStatus;

	static void Own(int blue, params int[] ids)
	{
		// Each id is marked as owned; the blue crystal count is replaced, not added to, and the
		// save is written.
		foreach (int i in ids) Game.Save.friendDataList[i].getBoolInt = 1;
		Game.Save.moneyData.blueCrystal = blue;
		Game.Save.Save();
	}

	// Summons companion i in a stage and walks past the column of enemies so that it stands on the lowest one.
	static Enemy Fight(int i)
	{
		Game.Start("Game1");
		// Companions 0 and 1 are owned with no crystals, and companion i is summoned before the
		// walk.
		Own(0, 0, 1);
		Game.Run("call CommonCanvas.OpenFriendPanel", "call FriendContent." + i + ".PressSammonButton", "call FriendPanel.SelfClose", "wait 1",
			"tap 4 -1.6", "wait 2.5", "tap 5.8 -3.3", "wait 4");
		return Object.FindObjectsOfType<Enemy>().First(x => x.name == "Enemy2");
	}

	[Fact]
	public void RecruitingPaysRecordsAndRemovesTheNpcAndRefusingLeavesIt()
	{
		Game.Start("Home");
		// Three red crystals exactly meet the slime's price, shown below as x 3, so none remain
		// after yes.
		Game.Save.moneyData.redCrystal = 3;
		Game.Run("tap 3 -3", "wait 3");
		Assert.Equal("ぼく、わるいスライムじゃないよ。", Box.talkText.text);
		Game.Run(PRESS, PRESS);
		Assert.Equal("x 3", Box.valueText.text);
		Assert.True(Box.yesButton.interactable && Box.noButton.gameObject.activeSelf);
		string s = Game.Run("call FriendTextBox.PressYesButton", PRESS, "wait 0.1", "show");
		Assert.Contains("スライム</color> が仲間になりました。", s);
		Assert.DoesNotContain("SlimeNPC", s);
		Assert.Equal((0, 1), (Game.Save.moneyData.redCrystal, Game.Save.friendDataList[0].getBoolInt));
		Game.Run("wait 1", PRESS);
		Assert.False(Box.gameObject.activeSelf);

		// A one-line talk brings the buttons at the first press, under its line.
		Object.FindObjectsOfType<FriendNPC>().Single(n => n.name == "GolemNPC").friendTextSet.talkList = new[] { "ゴゴゴ……" };
		// The golem asks x 10 while no red crystals are left, so yes stays disabled and only no
		// can answer.
		Game.Run("tap 6 -3", "wait 3", PRESS, PRESS);
		Assert.Equal(("x 10", "ゴゴゴ……"), (Box.valueText.text, Box.talkText.text));
		Assert.False(Box.yesButton.interactable);
		Game.Run("call FriendTextBox.PressNoButton");
		Assert.Equal("そっか……また来てね。", Box.talkText.text);
		Game.Run(PRESS);
		Assert.False(Box.gameObject.activeSelf);

		// After a restart the recruited slime stays gone and the refused golem is back in its
		// place.
		Game.Start("Home", restart: true);
		s = Game.Run("show");
		Assert.DoesNotContain("SlimeNPC", s);
		Assert.Contains("GolemNPC at 6.0,-3.0", s);
	}

	[Fact]
	public void PanelSummonsSwapsKeepingHpDismissesAndUpgrades()
	{
		Game.Start("Home");
		Own(7, 0);
		Game.Run("call CommonCanvas.OpenFriendPanel");
		Assert.True(Row(1).beforeGetPanel.activeSelf);
		Assert.False(Row(1).callButton.interactable || Row(1).kyokaButton.gameObject.activeSelf);
		// The first summon puts companion 0 one unit left of the hero, at its full 60 HP.
		Game.Run("call FriendContent.0.PressSammonButton");
		Assert.Equal(Hero.s_hero.transform.position + new Vector3(-1, 0, 0), Friend.s_friend.transform.position);
		Assert.Equal((60L, 0), (Out.nowHp, FriendPanel.openContntNumber));

		Own(7, 0, 1);
		// Swapping keeps each companion's HP: companion 1 comes out fresh at 150 while companion 0
		// keeps 20 and returns with it; pressing the one already out dismisses it.
		Out.nowHp = 20;
		Game.Run("call CommonCanvas.OpenFriendPanel", "call FriendContent.1.PressSammonButton");
		Assert.Equal((150L, 20L), (Out.nowHp, Row(0).friendStatus.nowHp));
		Game.Run("call FriendContent.0.PressSammonButton");
		Assert.Equal(20L, Out.nowHp);
		Game.Run("call FriendContent.0.PressSammonButton");
		Assert.False(Friend.s_friend.gameObject.activeSelf);
		Assert.Equal(-1, FriendPanel.openContntNumber);

		Assert.True(Row(0).kyokaButton.interactable && Row(1).kyokaButton.interactable);
		// An upgrade at +0 costs 3 of the 7 blue crystals, leaving 4 and raising hp from 60 to 66;
		// 4 still pays companion 0's next cost but not companion 1's.
		Game.Run("call FriendContent.0.PressKyokaButton");
		Assert.Equal((4, 1, 66), (Game.Save.moneyData.blueCrystal, Game.Save.friendDataList[0].plusAmount, Row(0).friendStatus.hp));
		Assert.Equal("+1", Row(0).plusAmountText.text);
		Assert.True(Row(0).kyokaButton.interactable);
		Assert.False(Row(1).kyokaButton.interactable);
	}

	[Fact]
	public void CompanionFightsTakesHitsAwayFromTheHeroFallsAndIsRevived()
	{
		// Companion 0 must stand by the hero and draw the enemy's hits, so that both companion and
		// enemy lose HP.
		Enemy e = Fight(0);
		Assert.True(Vector3.Distance(Friend.s_friend.transform.position, Hero.s_hero.transform.position) <= 1.5f);
		Assert.True(e.isHitedFriend && !e.isHitedHero);
		Assert.True(e.status.hp < e.maxHp);
		Assert.True(Out.nowHp < Out.maxHp);

		// Forty seconds are enough for companion 0 to fall: it leaves the field with 0 HP, and its
		// row is marked dead with the call button off.
		Game.Run("wait 40");
		Assert.False(Friend.s_friend.gameObject.activeSelf || e.isHitedFriend);
		Assert.Equal((-1, 0L), (FriendPanel.openContntNumber, Row(0).friendStatus.nowHp));
		Game.Run("call CommonCanvas.OpenFriendPanel");
		Assert.True(Row(0).isDeath);
		Assert.False(Row(0).callButton.interactable);
	}

	[Fact]
	public void StatsGrowTenPercentOfTheBasePerPlusRoundedDown()
	{
		Game.Start("Home");
		Own(0, 0);
		// At +25: hp 60 + 25 × 6 = 210, atk 5 + 25 × 0.5 = 17.5 → 17, def 2 + 25 × 0.2 = 7; at +1
		// only hp moves (66), because the tenths of atk and def are dropped.
		foreach (var (p, hp, atk, def) in new[] { (0, 60, 5, 2), (1, 66, 5, 2), (25, 210, 17, 7) }) {
			Game.Save.friendDataList[0].plusAmount = p;
			Game.Run("call CommonCanvas.OpenFriendPanel");
			var st = Row(0).friendStatus;
			Assert.Equal((p, hp, atk, def, (long)hp), (st.plusAmount, st.hp, st.atk, st.def, st.maxHp));
		}
		Game.Run("call FriendContent.0.PressSammonButton");
		Assert.Equal((210L, 17), (Out.nowHp, Out.atk));
	}

	[Fact]
	public void UpgradeCostsValuePlusATenthOfThePlusChargedBeforeTheRise()
	{
		Game.Start("Home");
		Own(3, 0);
		// At +9 the cost is 3 + 9 / 10 = 3 with the tenth rounded down, taking all 3 crystals; at
		// +10 it becomes 3 + 1 = 4, so the button waits until 4 are held.
		Game.Save.friendDataList[0].plusAmount = 9;
		Game.Run("call CommonCanvas.OpenFriendPanel");
		Assert.Equal("x3", Row(0).valueText.text);
		Assert.True(Row(0).kyokaButton.interactable);
		Game.Run("call FriendContent.0.PressKyokaButton");
		Assert.Equal((0, 10), (Game.Save.moneyData.blueCrystal, Game.Save.friendDataList[0].plusAmount));
		Assert.Equal("x4", Row(0).valueText.text);
		Assert.False(Row(0).kyokaButton.interactable);
		Own(4);
		Game.Run("call CommonCanvas.OpenFriendPanel");
		Assert.True(Row(0).kyokaButton.interactable);
	}

	// The damage numbers shown since the last look: at the enemy (the companion's hits) and at the companion (hits taken).
	static (long[], long[]) Look(Enemy e)
	{
		// Every shown number is hidden once read, so the next call sees only those that appeared
		// since; a number is given to a side by its position, within 0.01.
		var t = EffectCanvas.s_effectCanvas.textPool.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf).ToList();
		t.ForEach(c => c.gameObject.SetActive(false));
		long[] At(Vector3 p) => t.Where(c => Vector3.Distance(c.position, p) < 0.01f).Select(c => long.Parse(c.GetComponent<GoldTextObject>().goldText.text)).ToArray();
		return (At(e.transform.position), At(Friend.s_friend.transform.position));
	}

	[Fact]
	public void DamageIsAttackMinusDefenceWithinTenPercentAndAtLeastOne()
	{
		Enemy e = Fight(1);
		Assert.Equal((10, 6), (e.status.atk, e.status.def));
		// For companion 0 at +0 (atk 5, def 2) against atk 10, def 6: dealt 5 − 6 = −1 is raised
		// to 1, and taken 10 − 2 = 8 varies within 10 % to 7..8.
		foreach (var (i, dMin, dMax, tMin, tMax) in new[] { (1, 5, 6, 1, 2), (0, 1, 1, 7, 8) }) {
			if (i == 0) Game.Run("call CommonCanvas.OpenFriendPanel", "call FriendContent.0.PressSammonButton", "call FriendPanel.SelfClose", "wait 0.5");
			Look(e);
			long hp = e.status.hp, own = Out.nowHp;
			Game.Run("wait 6");
			var (dealt, taken) = Look(e);
			Assert.True(dealt.Length > 1 && taken.Length > 1);
			// The shown numbers must add up to the HP actually lost on each side, so every hit is
			// shown.
			Assert.Equal((hp - e.status.hp, own - Out.nowHp), (dealt.Sum(), taken.Sum()));
			Assert.All(dealt, d => Assert.InRange(d, dMin, dMax));
			Assert.All(taken, d => Assert.InRange(d, tMin, tMax));
		}
	}
}
