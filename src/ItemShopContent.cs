using UnityEngine;

/// <summary>
/// お店の行。表示は ItemContent と同じで、ボタンは使う代わりに自分の番号の品を買う。
/// </summary>
public class ItemShopContent : ItemContent
{
	[HideInInspector] public ItemShopPanel shop;	// 行を並べたお店（RareShopPanel も）
	[HideInInspector] public int index;	// Item.s_item.itemList の番号

	public void PressBuy() {
		shop.Buy(index);
	}
}
