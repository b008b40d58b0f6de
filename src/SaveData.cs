/*
 * Every public field goes into the one JSON string that SavableSingleton stores under the key
 * SaveData. The arrays have a fixed length of 10, so any item, equipment, friend or boss index
 * used with them must stay within 0 to 9.
 */
using System;

/// <summary>
/// セーブデータ本体。エントリ配列の要素は null で始まり、Item・Soubi・CommonCanvas が埋める。
/// </summary>
[Serializable]
public class SaveData : SavableSingleton<SaveData>
{
	public int koukokuAmount;	//ステージ開始回数（広告用）
	public int firstGame;		//0ならプロローグから
	public int eventRank;
	public int mapRank;			//開放済みマップ数
	public int pressMapRank;	//入ったことのある最大マップ番号
	public int openReviewBoolInt;
	public int tenseiCount;
	public string heroName = "勇者";
	public string userId = Guid.NewGuid ().ToString ();	//新規データの時だけ作られる

	public HeroSaveData heroSaveData = new HeroSaveData ();
	public MoneyData moneyData = new MoneyData ();

	public ItemSaveData[] itemSaveDataList = new ItemSaveData[10];
	public SoubiSaveData[] bukiSaveDataList = new SoubiSaveData[10];
	public SoubiSaveData[] bouguSaveDataList = new SoubiSaveData[10];
	public FriendData[] friendDataList = new FriendData[10];

	public int[] bossCrystalBoolIntList = new int[10];
	public int[] eventBossCrystalBoolIntList = new int[10];
	public int[] oneDropItemList = new int[10];
}
