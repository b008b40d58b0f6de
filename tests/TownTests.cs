/*
 * Drives the Home town scene end to end through Game.Start and Game.Run command scripts. The tests
 * walk the hero to NPCs, page through talk text, open the shop, crystal and video panels, then
 * check SaveData, the header text and the panel-open flag. Most tests start a fresh scene. Home
 * also seeds money and saves it, so the shops and later restarts read those amounts. The asserts
 * search the text that Game.Run returns for "talkText:" lines or panel paths.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TownTests
{
	/// <summary>
	/// Read through Game.Save on every use, so it is never held in a field across restarts.
	/// </summary>
	static SaveData S => Game.Save;
	static CommonCanvas C => CommonCanvas.s_commonCanvas;
	/// <summary>
	/// The talk tests show that each press advances one talk page, and the press after the last
	/// page closes the box.
	/// </summary>
	const string Press = "call TextBox.PressBoxButton";

	// From the square's middle into what stands at x,y
	static string Walk(float x, float y) => Game.Run("wait 0.3", "tap 0 0", "wait 3", $"tap {x} {y}", "wait 3", "show");

	/// <summary>
	/// The money is saved straight after the scene starts, so a later restart within the same test
	/// loads these amounts.
	/// </summary>
	static void Home(int gold = 0, int blue = 0, int red = 0)
	{
		Game.Start("Home");
		S.moneyData.gold = gold; S.moneyData.blueCrystal = blue; S.moneyData.redCrystal = red;
		S.Save();
	}

	/// <summary>
	/// Gives one interactable flag per object found, in FindObjectsOfType order, and the shop
	/// asserts compare arrays in that order.
	/// </summary>
	static bool[] Buttons<T>(System.Func<T, Button> b) where T : Object => Object.FindObjectsOfType<T>().Select(t => b(t).interactable).ToArray();

	[Fact]
	public void TalkPagesOnAPressAndCloses()
	{
		Game.Start("Home");
		Assert.Contains("talkText: いらっしゃい、勇者さま。", Walk(-6, 3));
		Assert.Contains("talkText: 北の森には魔物が出るよ。", Game.Run(Press, "show"));
		// The second press closes the box, and the short wait lets it go before "show", so no
		// talkText remains.
		Assert.DoesNotContain("talkText", Game.Run(Press, "wait 0.3", "show"));
		Assert.False(CommonCanvas.isSomeThingPanelOpen);
	}

	[Fact]
	public void NpcsStayInsideTheirEventRankWindowAndFaceTheHero()
	{
		Game.Start("Home");
		var npcs = Object.FindObjectsOfType<NPC>();
		// Ten NPCs stand in the square at the starting event rank.
		Assert.Equal(10, npcs.Length);
		var image = npcs[0].transform.FindChild("NPCImage").GetComponent<SpriteRenderer>();
		Game.Run("tap -6 0", "wait 3", "tap -6 3", "wait 2", Press, Press);
		// Changer is called by hand because no walk animation plays here to fire it, so after two
		// talks the sprite moves from Villager_1 to Villager_6.
		npcs[0].Changer();	// the walk animation's event
		Assert.Equal("NPC/Villager_1", image.sprite.name);
		Game.Run("wait 0.3", "tap -4.5 2.5", "wait 2", "tap -6 3", "wait 2", Press, Press);
		npcs[0].Changer();
		Assert.Equal("NPC/Villager_6", image.sprite.name);

		// Rank 99 lies outside every NPC's window, so none spawn after the restart.
		S.eventRank = 99;
		S.Save();
		Game.Start("Home", restart: true);
		Assert.Empty(Object.FindObjectsOfType<NPC>());
	}

	[Fact]
	public void TeacherTellsTheNextLevelGirlOneLineElderTheStoryOnce()
	{
		Game.Start("Home");
		Assert.Contains("talkText: 修行は積んでいるかね？", Walk(-3, 3));
		Assert.Contains("talkText: 次のレベルまで あと 10 EXP", Game.Run(Press, "show"));
		Game.Run(Press);

		string girl = Walk(3, 3);
		// Exactly one line of the random girl's talkList shows, and a single press closes her box.
		Assert.Single(Object.FindObjectOfType<RandomNPC>().talkList, l => girl.Contains("talkText: " + l));
		Assert.DoesNotContain("talkText", Game.Run(Press, "show"));

		Assert.Contains("talkText: よく来た、勇者よ。", Walk(0, 3));
		Assert.Equal(1, S.mapRank);
		Game.Run(Press, Press);
		// The elder's story plays once, so the second visit only gives the not-yet line, and
		// mapRank stays at 1.
		Assert.Contains("talkText: ふむ、まだ早いようじゃ。", Walk(0, 3));
		Assert.Contains("talkText: 次のレベルまで", Game.Run(Press, "show"));
		Assert.Equal(1, S.mapRank);
	}

	[Fact]
	public void ElderAsksForAReviewOnceAtRankThree()
	{
		Game.Start("Home");
		// At rank 3 the elder opens the review panel in place of talk, and after a restart he
		// talks again and mapRank becomes 4.
		S.eventRank = S.mapRank = 3;
		S.Save();
		Assert.Contains("ReviewPanel/msgText", Walk(0, 3));
		Assert.Equal(3, S.mapRank);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.yupara", Game.Run("call ReviewPanel.PressReview"));
		Assert.False(C.reviewPanel.gameObject.activeSelf);

		Game.Start("Home", restart: true);
		Assert.Contains("talkText: 塔の魔物はまだ強い。気をつけるのじゃ。", Walk(0, 3));
		Assert.Equal(4, S.mapRank);
	}

	[Fact]
	public void EquipmentShopSellsForGoldAndUpgradesForBlueMetal()
	{
		Home(gold: 300, blue: 1);
		Walk(0, -3);
		Assert.True(C.soubiShopPanel.gameObject.activeSelf);
		// 鉄の剣 300, 炎の剣 5000, 鉄の鎧 300, 水の鎧 5000
		Assert.Equal(new[] { true, false, true, false }, Buttons<SoubiShopContent>(r => r.buyButton));
		Assert.Equal(new[] { true, true }, Buttons<SoubiKyokaContent>(r => r.buyButton));
		Game.Run("call SoubiShopContent.0.BuySoubi", "call SoubiKyokaContent.0.KyokaSoubi");
		Assert.Equal(1, S.bukiSaveDataList[1].getBoolInt);
		Assert.Equal(1, S.bukiSaveDataList[0].plusAmount);
		// The sword takes all 300 gold and the upgrade takes the crystal, so every button in both
		// lists turns off.
		Assert.Equal(0, S.moneyData.gold + S.moneyData.blueCrystal);
		Assert.Equal(new[] { false, false, false, false }, Buttons<SoubiShopContent>(r => r.buyButton));
		Assert.Equal(new[] { false, false }, Buttons<SoubiKyokaContent>(r => r.buyButton));
		Game.Run("call SoubiShopPanel.SelfClose", "wait 0.3");
		Assert.False(CommonCanvas.isSomeThingPanelOpen);
	}

	[Fact]
	public void ItemShopSellsForGoldRareShopForRedCrystals()
	{
		Home(gold: 20, red: 3);
		string shop = Walk(-6, -3);
		Assert.Contains("ItemShopPanel/contentBG/ItemShopContent(Clone)/itemName: やくそう", shop);
		// 20 gold covers やくそう but not the second row.
		Assert.Equal(new[] { true, false }, Buttons<ItemContent>(r => r.itemButton));
		Game.Run("call ItemShopContent.0.PressBuy", "call ItemShopContent.1.PressBuy", "call ItemShopPanel.SelfClose");
		Assert.Equal(1, S.itemSaveDataList[0].haveAmount);
		// The second row's press buys nothing, so item 2 stays at zero.
		Assert.Equal(0, S.itemSaveDataList[2].haveAmount);
		Assert.Equal(0, S.moneyData.gold);

		string rare = Walk(-3, -3);
		Assert.DoesNotContain("やくそう", rare);
		// The rare shop lists different items, and three red crystals pay for one 経験の書.
		Assert.Contains("RareShopPanel/contentBG/RareShopContent(Clone)/itemName: 経験の書", rare);
		Game.Run("call ItemShopContent.0.PressBuy");
		Assert.Equal((1, 0), (S.itemSaveDataList[2].haveAmount, S.heroSaveData.totalExp));	// bought, not used
		Assert.Equal(0, S.moneyData.redCrystal);
		Assert.Equal("0", Header.s_header.redText.text);
	}

	[Fact]
	public void CrystalShopAddsCrystalsOnlyWhenPaid()
	{
		Home();
		// Without paidForTest, Buy shows the failure message and adds no crystals.
		Assert.Contains("ShopPanel/msgText: 購入が完了しませんでした", Game.Run("call CommonCanvas.OpenShopPanel", "call ShopPanel.Buy 0", "show"));
		Assert.Equal(0, S.moneyData.redCrystal);
		Billing.paidForTest = true;
		Game.Run("call ShopPanel.Buy 1");
		// Buy 1 adds 30 crystals to the header, and the amount survives a restart.
		Assert.Equal("30", Header.s_header.redText.text);
		Game.Start("Home", restart: true);
		Assert.Equal(30, S.moneyData.redCrystal);
	}

	[Fact]
	public void CrystalShopFromTheDeathPanelKeepsTheHeroStoppedAndAllowsTheContinue()
	{
		Home();
		Billing.paidForTest = true;
		C.heroDeathPanel.Init();	// the hero's death
		// Waiting 4.1 lets the death panel finish opening, and Buy 0 adds 5 crystals, so the
		// continue stays enabled after the shop closes.
		Game.Run("wait 4.1", "call HeroDeathPanel.OpenKakinPanel", "call ShopPanel.Buy 0", "call ShopPanel.SelfClose", "wait 0.5");
		Assert.True(CommonCanvas.isSomeThingPanelOpen);
		Assert.True(C.heroDeathPanel.yesButton.interactable);
		Assert.Contains("haveCrystalText: 所持数 x 5", Game.Run("show"));
	}

	[Fact]
	public void VideoGivesOneRedCrystalAndNoCloses()
	{
		Home();
		// Init runs twice around DougaStart, and the test checks that SelfClose still hides the
		// panel with exactly one crystal paid.
		Game.Run("call DougaPanel.Init", "call DougaPanel.DougaStart", "call DougaPanel.Init", "call DougaPanel.SelfClose");
		Assert.False(C.dougaPanel.gameObject.activeSelf);
		Assert.False(CommonCanvas.isSomeThingPanelOpen);
		Assert.Equal("1", Header.s_header.redText.text);
		Game.Start("Home", restart: true);
		Assert.Equal(1, S.moneyData.redCrystal);
	}

	[Fact]
	public void ShareSendsTheDefaultPost()
	{
		Game.Start("Home");
		string d = Game.Run("call CommonCanvas.OpenSns");
		Assert.StartsWith("Share: 【拡散希望】", d);
		// The post ends with the store link, then the hashtag on a new line.
		Assert.Contains("https://play.google.com/store/apps/details?id=com.example.yupara\n #勇パラ", d);
	}
}
