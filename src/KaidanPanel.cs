/*
 * Init and both Open buttons go through ShowList, which hides the rows at or beyond mapRank and
 * fills the rest as the front or ura list. isUraList remembers which list is on screen, so
 * TranditionClose can hand it to CommonCanvas.isUraBool before the scene changes.
 */
using UnityEngine;

/// <summary>
/// 階段。開いたマップ（mapRank）までの行を出す。ラスボスを倒した後（eventRank 8 以上）は裏の一覧も選べる。
/// 裏かどうかは入るマップで決まる（押した行の一覧）。
/// </summary>
public class KaidanPanel : MonoBehaviour
{
	public KaidanContent[] contentList;	// マップごとの行（シーンに固定）
	public GameObject uraButton;
	bool isUraList;	// 出している一覧

	public void Init() {
		ShowList(false);
		uraButton.SetActive(SavableSingleton<SaveData>.Instance.eventRank >= 8);
		gameObject.SetActive(true);
	}

	public void OpenUra() {
		SoundManager.Instance.PlaySE(0);
		ShowList(true);
	}

	public void OpenNormal() {
		SoundManager.Instance.PlaySE(0);
		ShowList(false);
	}

	void ShowList(bool isUra) {
		isUraList = isUra;
		int mapRank = SavableSingleton<SaveData>.Instance.mapRank;
		for (int i = 0; i < contentList.Length; i++) {
			// With mapRank 3, rows 0 to 2 get Init or UraInit, and rows 3 onward are deactivated.
			if (i >= mapRank) {
				contentList[i].gameObject.SetActive(false);
			}
			else if (isUra) {
				contentList[i].UraInit(i);
			}
			else {
				contentList[i].Init(i);
			}
		}
	}

	/// <summary>
	/// 行を押してシーンが変わるとき。勇者は次のシーンでそのまま動ける。
	/// </summary>
	public void TranditionClose() {
		CommonCanvas.isUraBool = isUraList;
		gameObject.SetActive(false);
		CommonCanvas.isSomeThingPanelOpen = false;
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}
}
