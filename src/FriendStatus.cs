/*
 * FriendStatusInit reads the slot's saved plusAmount and sets hp, atk and def with integer math,
 * then copies hp into maxHp, leaving nowHp untouched. With plusAmount 3, defaultHp 60 gives 60 +
 * 180 / 10 = 78, while defaultDef 2 stays 2 + 6 / 10 = 2.
 */
using UnityEngine;

/// <summary>
/// 仲間のステータス。強化1回ごとに基本値の10%ずつ伸びる（SoubiStatus.Init と同じ）。
/// </summary>
[System.Serializable]
public class FriendStatus
{
    public int defaultHp = 100;
    public int defaultAtk = 5;
    public int defaultDef = 1;

    public float speed = 1.5f;  // 攻撃の間隔（秒）

    [HideInInspector]
    public int hp;
    [HideInInspector]
    public int atk;
    [HideInInspector]
    public int def;
    [HideInInspector]
    public int plusAmount;

    [HideInInspector]
    public long maxHp;
    [HideInInspector]
    public long nowHp = -1;     // -1 は満タン

    public void FriendStatusInit(int index)
    {
        plusAmount = SavableSingleton<SaveData>.Instance.friendDataList[index].plusAmount;

        hp = defaultHp + defaultHp * plusAmount / 10;
        atk = defaultAtk + defaultAtk * plusAmount / 10;
        def = defaultDef + defaultDef * plusAmount / 10;

        maxHp = hp;
    }
}
