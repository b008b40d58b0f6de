/// <summary>
/// Save entry per item in SaveData.itemSaveDataList; haveAmount counts copies held.
/// </summary>
[System.Serializable]
public class ItemSaveData
{
	public int haveAmount;
}
