/*
 * Init clears the rows and walks Item.s_item.itemList, adding a row for each index that IsListed
 * accepts and filling it through SetRow. Subclasses replace only those two hooks, so index always
 * stays the item's position in itemList and in itemSaveDataList.
 */
using UnityEngine;

/// <summary>
/// 持っているアイテムの一覧。ItemShopPanel / RareShopPanel は IsListed と SetRow を差し替えて使う。
/// </summary>
public class ItemPanel : MonoBehaviour
{
	public GameObject contentPrefab;	// ItemContent の行
	public Transform contentBG;

	public void Init() {
		ClearRows(contentBG);
		ItemScript[] itemList = Item.s_item.itemList;
		for (int i = 0; i < itemList.Length; i++) {
			if (IsListed(itemList[i], i)) {
				SetRow(AddRow(contentPrefab, contentBG).GetComponent<ItemContent>(), i);
			}
		}
		gameObject.SetActive(true);
	}

	protected virtual bool IsListed(ItemScript item, int index) {
		// Item i is listed when save entry i holds at least one, so itemSaveDataList must cover
		// every itemList index.
		return SavableSingleton<SaveData>.Instance.itemSaveDataList[index].haveAmount > 0;
	}

	protected virtual void SetRow(ItemContent row, int index) {
		row.ContentInit(Item.s_item.itemList[index], index);
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}

	// 行の作り直し用（SoubiShopPanel, RankingPanel も使う）
	public static GameObject AddRow(GameObject prefab, Transform bg) {
		GameObject g = Instantiate(prefab);
		g.transform.SetParent(bg);
		// Reset after SetParent so each row sits at its parent's origin at unit scale.
		g.transform.localPosition = new Vector3(0, 0);
		g.transform.localScale = new Vector3(1, 1, 1);
		return g;
	}

	public static void ClearRows(Transform bg) {
		// Destroy はフレームの終わりなので、先に隠して一覧から外れて見えるようにする
		foreach (Transform t in bg) {
			t.gameObject.SetActive(false);
			Destroy(t.gameObject);
		}
	}
}
