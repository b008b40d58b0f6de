/*
 * Init reads the live HeroStatus for level and stats and the saved HeroSaveData for spare points
 * and equipment, and the texts change only when Init runs. buki_number and bougu_number index
 * Soubi's weapon and armor lists, so they must be valid there.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 勇者のステータス表示。振り分け・装備のボタンは FuriwakePanel.Init と SoubiPanel.Init(0/1) に直結。
/// </summary>
public class StatusPanel : MonoBehaviour
{
	public Text levelText;
	public Text hpText;
	public Text atkText;
	public Text defText;
	public Text speedText;
	public Text luckText;
	public Text nextLevelText;
	public Text pointText;
	public Text bukiText;
	public Text bouguText;

	public void Init() {
		HeroStatus st = Hero.s_hero.status;
		HeroSaveData hs = SavableSingleton<SaveData>.Instance.heroSaveData;

		levelText.text = "Lv." + st.level;
		hpText.text = st.nowHp + "/" + st.maxHp;
		atkText.text = st.atk + string.Empty;
		defText.text = st.def + string.Empty;
		// The format keeps two decimals, so 1.5 shows as 1.50.
		speedText.text = st.speed.ToString("0.00");	// 攻撃間隔（秒）
		luckText.text = st.luck + string.Empty;
		nextLevelText.text = Hero.s_hero.nextLevelAmount + string.Empty;
		pointText.text = hs.furiwakePoint + string.Empty;
		bukiText.text = Soubi.s_soubi.bukiList[hs.buki_number].soubiName;
		bouguText.text = Soubi.s_soubi.bouguList[hs.bougu_number].soubiName;

		gameObject.SetActive(true);
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}
}
