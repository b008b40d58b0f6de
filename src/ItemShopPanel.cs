/// <summary>
/// 勇者のレベルで買えるアイテムを並べ、押すたびに一つ売る。値段と財布は RareShopPanel が差し替える。
/// </summary>
public class ItemShopPanel : ItemPanel
{
	/// <summary>
	/// Lists every item whose limitLevel is at or below the hero's level, owned or not.
	/// </summary>
	protected override bool IsListed(ItemScript item, int index) {
		return item.itemStatus.limitLevel <= Hero.s_hero.status.level;
	}

	protected override void SetRow(ItemContent row, int index) {
		base.SetRow(row, index);
		int price = Price(Item.s_item.itemList[index].itemStatus);
		row.itemdisc.text += "\n値段 " + price;
		// The button is enabled only when the price is at most the wallet: a price of 50 with 40
		// in the wallet gives a disabled button.
		row.itemButton.interactable = price <= Wallet();
		ItemShopContent shopRow = (ItemShopContent)row;
		shopRow.shop = this;
		shopRow.index = index;
	}

	/// <summary>
	/// 行（ItemShopContent）の購入。index は Item.s_item.itemList の番号。
	/// </summary>
	public void Buy(int index) {
		SoundManager.Instance.PlaySE(2);
		// Wallet returns a ref, so this subtracts from the saved field itself.
		Wallet() -= Price(Item.s_item.itemList[index].itemStatus);
		SavableSingleton<SaveData>.Instance.itemSaveDataList[index].haveAmount++;
		SavableSingleton<SaveData>.Instance.Save();
		Header.s_header.SetMoneyText();
		// Rebuilt so each row's button reflects the reduced balance.
		Init();
	}

	protected virtual int Price(ItemStatus st) {
		return st.value;
	}

	// 支払いに使うお金（ゴールド）
	protected virtual ref int Wallet() {
		return ref SavableSingleton<SaveData>.Instance.moneyData.gold;
	}
}
