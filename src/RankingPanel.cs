/*
 * Init sends this player's level, tensei count, name and id, sets MbaasManager.dataList to null
 * and requests the list. Update then polls each frame until dataList is non-null and builds one
 * RankingContent row per entry. isShown limits that build to once per Init, and nulling dataList
 * first keeps a list left from an earlier opening from being shown.
 */
using UnityEngine;

/// <summary>
/// ランキング。自分の行を送り、一覧を頼み、届いたら（後からでも）行を作る。
/// </summary>
public class RankingPanel : MonoBehaviour
{
	public GameObject contentPrefab;	// RankingContent の行
	public Transform contentBG;

	bool isShown;

	public void Init() {
		// RankingNPC から直接開かれるので、ここでパネルのフラグを立てる
		SoundManager.Instance.PlaySE(0);
		CommonCanvas.isSomeThingPanelOpen = true;

		SaveData data = SavableSingleton<SaveData>.Instance;
		MbaasManager.FindHeroData(new TourokuHeroData {
			level = Hero.s_hero.status.level,
			tenseiCount = data.tenseiCount,
			heroName = data.heroName,
			userId = data.userId
		});
		MbaasManager.dataList = null;
		MbaasManager.GetHeroDataList();
		isShown = false;

		gameObject.SetActive(true);
	}

	void Update() {
		if (isShown || MbaasManager.dataList == null) {
			return;
		}
		isShown = true;
		ItemPanel.ClearRows(contentBG);
		for (int i = 0; i < MbaasManager.dataList.Count; i++) {
			ItemPanel.AddRow(contentPrefab, contentBG).GetComponent<RankingContent>().Init(i, MbaasManager.dataList[i]);
		}
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}
}
