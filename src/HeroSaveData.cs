/// <summary>
/// Hero progress kept inside SaveData: experience, allotted points, spare point pools and weapon
/// and armor indexes.
/// </summary>
[System.Serializable]
public class HeroSaveData
{
	public long totalExp;
	public int[] pointList = new int[5];	//Parameters の順の振り分け済みポイント
	public int furiwakePoint;
	public int kakinFuriwakePoint;
	public int tenseiFuriwakePoint;
	public int buki_number;
	public int bougu_number;
}
