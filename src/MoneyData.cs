/// <summary>
/// The player's three currencies, saved as one object inside SaveData.
/// </summary>
[System.Serializable]
public class MoneyData
{
	public int gold;
	public int blueCrystal;	//ブルーメタル
	public int redCrystal;	//赤の秘石
}
