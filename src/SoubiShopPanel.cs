/*
 * Init clears both containers, then runs AddRows for weapons and then for armor. AddRows sends
 * each entry with getBoolInt 1 to contentBG2 as an upgrade row and every other entry to contentBG
 * as a purchase row, each with its offset number. Armor 2, for example, gets number 102.
 * saveList[i] is read for each status index, so the save arrays must be filled at least that far.
 */
using UnityEngine;

/// <summary>
/// 装備屋。contentBG に未所持の装備（購入）、contentBG2 に所持している装備（強化）を並べる。
/// 番号は武器が i、防具が 100 + i。
/// </summary>
public class SoubiShopPanel : MonoBehaviour
{
	public GameObject shopContentPrefab;	// SoubiShopContent の行
	public GameObject kyokaContentPrefab;	// SoubiKyokaContent の行
	public Transform contentBG;
	public Transform contentBG2;

	public void Init() {
		ItemPanel.ClearRows(contentBG);
		ItemPanel.ClearRows(contentBG2);
		AddRows(Soubi.s_soubi.bukiList, SavableSingleton<SaveData>.Instance.bukiSaveDataList, 0);
		AddRows(Soubi.s_soubi.bouguList, SavableSingleton<SaveData>.Instance.bouguSaveDataList, 100);
		gameObject.SetActive(true);
	}

	void AddRows(SoubiStatus[] soubiList, SoubiSaveData[] saveList, int offset) {
		for (int i = 0; i < soubiList.Length; i++) {
			if (saveList[i].getBoolInt == 1) {
				ItemPanel.AddRow(kyokaContentPrefab, contentBG2).GetComponent<SoubiKyokaContent>().SetContent(soubiList[i], offset + i);
			}
			else {
				ItemPanel.AddRow(shopContentPrefab, contentBG).GetComponent<SoubiShopContent>().SetContent(soubiList[i], offset + i);
			}
		}
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		// 強化した装備をステータスに反映する（SoubiPanel と同じ）
		Hero.s_hero.status.HeroStatusInit();
		Hero.s_hero.CalcHpBar();
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}
}
