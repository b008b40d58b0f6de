using UnityEngine;

/// <summary>
/// 階段。開いたマップ（mapRank）までの行を出す。ラスボスを倒した後（eventRank 8 以上）は裏の一覧も選べる。
/// </summary>
public class KaidanPanel : MonoBehaviour
{
	public KaidanContent[] contentList;	// マップごとの行（シーンに固定）
	public GameObject uraButton;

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
		CommonCanvas.isUraBool = isUra;
		int mapRank = SavableSingleton<SaveData>.Instance.mapRank;
		for (int i = 0; i < contentList.Length; i++) {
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
		gameObject.SetActive(false);
		CommonCanvas.isSomeThingPanelOpen = false;
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}
}
