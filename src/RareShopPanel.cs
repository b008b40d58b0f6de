/// <summary>
/// 赤の秘石で買うお店。rareRate が値段で、0 の品は並べない。
/// </summary>
public class RareShopPanel : ItemShopPanel
{
	protected override bool IsListed(ItemScript item, int index) {
		// Needs both a positive rareRate and ItemShopPanel's level check.
		return item.itemStatus.rareRate > 0 && base.IsListed(item, index);
	}

	protected override int Price(ItemStatus st) {
		return st.rareRate;
	}

	protected override ref int Wallet() {
		// Buy subtracts from this field, so rare purchases spend red crystals.
		return ref SavableSingleton<SaveData>.Instance.moneyData.redCrystal;
	}
}
