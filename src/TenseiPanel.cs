/*
 * Tensei raises tenseiCount, adds Bonus to tenseiFuriwakePoint, clears the allotted points and
 * total experience, and then lets Hero.TenseiHero rebuild the hero before saving. Bonus uses
 * integer division, so level 125 gives 12 points.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 転生（レベル100以上）。レベル1に戻り、振ったポイントは戻り、レベルに応じたボーナスポイントが増える。
/// </summary>
public class TenseiPanel : MonoBehaviour
{
	public Text bonusText;

	public void Init() {
		bonusText.text = "転生ボーナス +" + Bonus() + " ポイント";
		gameObject.SetActive(true);
	}

	public void Tensei() {
		HeroSaveData hs = SavableSingleton<SaveData>.Instance.heroSaveData;
		SavableSingleton<SaveData>.Instance.tenseiCount++;
		hs.tenseiFuriwakePoint += Bonus();	// レベルを戻す前に数える
		for (int i = 0; i < hs.pointList.Length; i++) {
			hs.pointList[i] = 0;
		}
		hs.totalExp = 0;
		// 振り分けポイントはここで計算し直される（使った分が戻る）
		Hero.s_hero.TenseiHero();
		SavableSingleton<SaveData>.Instance.Save();
		SelfClose();
	}

	// 10レベルごとに1ポイント
	int Bonus() {
		return Hero.s_hero.status.level / 10;
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}
}
