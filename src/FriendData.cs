/// <summary>
/// One friend slot's saved flags and the upgrade count FriendStatusInit reads.
/// </summary>
[System.Serializable]
public class FriendData
{
	public int getBoolInt;		//0以外なら仲間
	public int firstBoolInt;	//0なら未召喚（NEW表示）
	public int plusAmount;
}
