/*
 * Computes the hero's stats from the saved stat points plus the equipped weapon and armor.
 * HeroStatusInit reads the point list and equipment indices from the SaveData singleton, derives
 * the base values, and adds both items' bonuses. It sends the summed speed to the hero's touch
 * point, then converts it to an interval. It needs the save data, equipment lists and hero to
 * exist first.
 */
using UnityEngine;

[System.Serializable]
public class HeroStatus
{
    [HideInInspector]
    public long maxHp; // 最大HP。

    public int hp;          // HP。インスペクタ中で操作することもある。
    public int atk;         // 攻撃力。インスペクタ中で操作することもある。
    public int def;         // 防御力。インスペクタ中で操作することもある。
    public float speed;      //移動速度。インスペクタ中で操作することもある。
    public int luck;        //幸運。インスペクタ中で操作することもある。
    public long nowHp;      // 現在HP。

    public int level = 1;   // レベル。

    //属性
    [HideInInspector]
    public int atkZokuseiNum;//属性番号
    [HideInInspector]
    public int defZokuseiNum;


    [HideInInspector]
    public int kiso_hp;
    [HideInInspector]
    public int kiso_atk;
    [HideInInspector]
    public int kiso_def;
    [HideInInspector]
    public int kiso_sp;
    [HideInInspector]
    public int kiso_luck;
    

    public HeroStatus() 
    {

    }


    // 初期化などは色々な人からのデータ設定が行われた後にここでやる
    public void HeroStatusInit()
    {
        float hpPoint = SavableSingleton<SaveData>.Instance.heroSaveData.pointList[(int)Parameters.HP];

        // HP grows quadratically with points: 10 points gives 100 + 10 * 2 * 32 = 740.
        kiso_hp = 100 + (int)(hpPoint * ((hpPoint / 10f) + 1) * 32f);
        kiso_atk = 3 + SavableSingleton<SaveData>.Instance.heroSaveData.pointList[(int)Parameters.ATTACK] * 3;
        kiso_def = 1 + SavableSingleton<SaveData>.Instance.heroSaveData.pointList[(int)Parameters.DEFANCE] * 2;
        kiso_sp = 1 + SavableSingleton<SaveData>.Instance.heroSaveData.pointList[(int)Parameters.SPEED];
        kiso_luck = 1 + SavableSingleton<SaveData>.Instance.heroSaveData.pointList[(int)Parameters.LUCK];

        int weaponNum = SavableSingleton<SaveData>.Instance.heroSaveData.buki_number;
        int armorNum = SavableSingleton<SaveData>.Instance.heroSaveData.bougu_number;

        // データから、属性番号
        atkZokuseiNum = Soubi.s_soubi.bukiList[weaponNum].zokuseiNum;
        defZokuseiNum = Soubi.s_soubi.bouguList[armorNum].zokuseiNum;

        // データから、威力の算出
        hp = kiso_hp + Soubi.s_soubi.bukiList[weaponNum].hp + Soubi.s_soubi.bouguList[armorNum].hp;
        atk = kiso_atk + Soubi.s_soubi.bukiList[weaponNum].atk + Soubi.s_soubi.bouguList[armorNum].atk;
        def = kiso_def + Soubi.s_soubi.bukiList[weaponNum].def + Soubi.s_soubi.bouguList[armorNum].def;
        int spNum = kiso_sp + Soubi.s_soubi.bukiList[weaponNum].speed + Soubi.s_soubi.bouguList[armorNum].speed;

        //移動速度UI反映
        Hero.s_hero.touchPoint.MoveSpeedInit(spNum);

        // Higher speed gives a smaller value. With spNum 10 it is 1.2 - 1/1.5 ≈ 0.53, and from
        // about spNum 41 it falls below the 0.13 floor.
        float interval = 1.2f - Mathf.Log10(spNum) / 1.5f;
        if (interval < 0.13f)
        {
            interval = 0.13f;
        }
        speed = interval;
        luck = kiso_luck + Soubi.s_soubi.bukiList[weaponNum].luck + Soubi.s_soubi.bouguList[armorNum].luck;
        // maxHp takes the equipped total; nowHp is not set here.
        maxHp = hp;
    }

}
