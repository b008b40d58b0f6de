/*
 * SoubiStatus holds one piece of gear's base stats from the Inspector and the stats scaled by its
 * plus level. Soubi keeps the weapon list (bukiList) and the armor list (bouguList) behind the
 * static s_soubi, which is set in Awake. Awake also Inits each entry from the plusAmount stored in
 * save data. A save entry found missing is created, and for index 0 it is marked as owned. The
 * data is saved once if any entry was created.
 */
using UnityEngine;

[System.Serializable]
public class SoubiStatus
{
    public Sprite soubiImage;
    public string soubiName;
    public int limitLevel;

    //+何番目か、何％の値になるか
    [HideInInspector]
    public int plusAmount;

    public int value;
    public int cost;

    public int zokuseiNum;

    public int defaultHp;
    public int defaultAtk;
    public int defaultDef;
    public int defaultSpeed;
    public int defaultLuck;

    [HideInInspector]
    public int hp;
    [HideInInspector]
    public int atk;
    [HideInInspector]
    public int def;
    [HideInInspector]
    public int speed;
    [HideInInspector]
    public int luck;

    /// <summary>
    /// Each stat grows by a tenth of its base per plus level, with integer division. Example:
    /// defaultAtk 25 at amount 3 gives 25 + 75 / 10 = 32.
    /// </summary>
    public void Init(int amount)
    {
        plusAmount = amount;
        hp = defaultHp + defaultHp * amount / 10;
        atk = defaultAtk + defaultAtk * amount / 10;
        def = defaultDef + defaultDef * amount / 10;
        speed = defaultSpeed + defaultSpeed * amount / 10;
        luck = defaultLuck + defaultLuck * amount / 10;
    }
}
public class Soubi : MonoBehaviour
{
    public static Soubi s_soubi;

    public SoubiStatus[] bukiList;
    public SoubiStatus[] bouguList;

    private void Awake()
    {
        s_soubi = this;
        // Counts the save entries created here, so that one Save covers both lists.
        int nullCount = 0;
        for (int i = 0; i < bukiList.Length; i++)
        {
            try
            {
                // A missing save entry is a null element, which throws here. The entry is then
                // created and the gear Inited at plus 0.
                bukiList[i].Init(SavableSingleton<SaveData>.Instance.bukiSaveDataList[i].plusAmount);
            }
            catch(System.NullReferenceException)//読み込んだら存在しないことが発覚したのでつくってみる
            {
                SavableSingleton<SaveData>.Instance.bukiSaveDataList[i] = new SoubiSaveData();
                bukiList[i].Init(0);
                // The first weapon is marked owned when its entry is created, so a new save starts
                // with it.
                if(i == 0)
                {
                    SavableSingleton<SaveData>.Instance.bukiSaveDataList[i].getBoolInt = 1;
                }
                nullCount ++;
            }
        }

        for (int i = 0; i < bouguList.Length; i++)
        {
            try
            {
                bouguList[i].Init(SavableSingleton<SaveData>.Instance.bouguSaveDataList[i].plusAmount);
            }
            catch (System.NullReferenceException)
            {
                SavableSingleton<SaveData>.Instance.bouguSaveDataList[i] = new SoubiSaveData();
                bouguList[i].Init(0);
                if (i == 0)
                {
                    // The first armor is marked owned in the same way.
                    SavableSingleton<SaveData>.Instance.bouguSaveDataList[i].getBoolInt = 1;
                }
                nullCount++;
            }
        }

        if(nullCount>0)
        {
            Debug.Log("データがなかったのでセーブ");
            SavableSingleton<SaveData>.Instance.Save();
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
