/// <summary>
/// Save entry per weapon or armor; SoubiShopPanel lists an entry as owned only when getBoolInt
/// equals 1.
/// </summary>
[System.Serializable]
public class SoubiSaveData
{
	public int plusAmount;	//強化値
	public int getBoolInt;	//0以外なら所持
}
