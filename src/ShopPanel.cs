/*
 * Buy looks up the crystal count of pack n and asks Billing for the product "redcrystal" followed
 * by that count, so a pack of 50 requests redcrystal50. The callback then either adds the
 * crystals, saves, refreshes the header and confirms, or shows only a failure message.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 赤の秘石の課金ショップ。購入はストアの課金に任せ、支払われたときだけ秘石を足す。
/// </summary>
public class ShopPanel : MonoBehaviour
{
	public int[] packList;	// 各パックの秘石の数
	public Text msgText;

	public void Init() {
		msgText.text = string.Empty;
		gameObject.SetActive(true);
	}

	public void Buy(int n) {
		SoundManager.Instance.PlaySE(0);
		int amount = packList[n];
		Billing.Purchase("redcrystal" + amount, paid => {
			if (paid) {
				SavableSingleton<SaveData>.Instance.moneyData.redCrystal += amount;
				SavableSingleton<SaveData>.Instance.Save();
				Header.s_header.SetMoneyText();
				msgText.text = "<color=red>赤の秘石</color>を" + amount + "個購入しました";
			}
			else {
				msgText.text = "購入が完了しませんでした";
			}
		});
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		// 死亡パネルから開いたときは勇者を止めたままにする
		if (!HeroDeathPanel.isOpenHeroDeathPanel) {
			Hero.s_hero.touchPoint.WaitHero();
		}
		gameObject.SetActive(false);
	}
}
