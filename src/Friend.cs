/*
 * Runs the summoned follower: each frame it walks toward the hero, drops dead or destroyed enemies
 * from the front of its touch list, and strikes the front enemy whenever its timer passes
 * friendStatus.speed. Trigger enter and exit keep that list, and Hero.CheckDeathEnemy is called
 * after each strike. When DamageCalc brings HP to zero, the row picked by
 * FriendPanel.openContntNumber is marked dead, that number returns to -1 and the friend hides.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 呼び出した仲間。ヒーローについて歩き、触れた敵を攻撃する。Hero と同じく最初の一つだけが残る。
/// </summary>
public class Friend : MonoBehaviour
{
    public static Friend s_friend;

    public FriendStatus friendStatus;

    /// <summary>
    /// Beyond 1.5 units the friend closes in by up to 0.1 units a frame; within that range it stays
    /// put.
    /// </summary>
    const float FOLLOW_DISTANCE = 1.5f;
    const float FOLLOW_STEP = 0.1f;

    SpriteRenderer sp;

    /// <summary>
    /// Enemies now touching the trigger, in arrival order; only the front one is attacked.
    /// </summary>
    List<Enemy> hitEnemyList = new List<Enemy>();

    float atkWaitTime;

    void Awake()
    {
        if (s_friend != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        s_friend = this;

        sp = transform.FindChild("FriendImage").GetComponent<SpriteRenderer>();

        // 誰も呼び出していない間は隠れている
        if (FriendPanel.openContntNumber == -1)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// FriendContent の行のステータスをそのまま使う（HPの受け渡しもこれで揃う）。
    /// </summary>
    public void Init(FriendStatus st, string imageName)
    {
        friendStatus = st;

        // The first summon starts at maxHp; later ones keep whatever nowHp the status already
        // holds.
        if (friendStatus.nowHp == -1)
        {
            friendStatus.nowHp = friendStatus.maxHp;
        }

        sp.sprite = Resources.LoadAll<Sprite>("NPC/" + imageName)[1];

        // Placed one unit to the hero's left.
        transform.position = Hero.s_hero.transform.position + new Vector3(-1f, 0f, 0f);

        atkWaitTime = 0f;

        gameObject.SetActive(true);
    }

    void Update()
    {
        if (Vector2.Distance(transform.position, Hero.s_hero.transform.position) > FOLLOW_DISTANCE)
        {
            transform.position = Vector2.MoveTowards(transform.position, Hero.s_hero.transform.position, FOLLOW_STEP);
        }

        // 倒れた敵・破棄された敵は外す
        while (hitEnemyList.Count != 0 && (hitEnemyList[0] == null || hitEnemyList[0].status.hp <= 0))
        {
            hitEnemyList.RemoveAt(0);
        }

        if (hitEnemyList.Count == 0)
        {
            atkWaitTime = 0f;
            return;
        }

        // An open panel pauses the timer without resetting it.
        if (CommonCanvas.isSomeThingPanelOpen)
        {
            return;
        }

        atkWaitTime += Time.deltaTime;

        // With speed 1.5 the hit lands on the first frame after 1.5 seconds of contact, and any
        // surplus time is dropped by the reset.
        if (atkWaitTime > friendStatus.speed)
        {
            atkWaitTime = 0f;

            Enemy enemy = hitEnemyList[0];
            long damage = DamageAmount(friendStatus.atk, enemy.status.def);
            enemy.status.hp -= damage;

            SoundManager.Instance.PlaySE(5);
            EffectCanvas.ShowDamageText(enemy.transform.position, damage + "");

            Hero.s_hero.CheckDeathEnemy(enemy);
        }
    }

    /// <summary>
    /// 攻撃と被ダメージ共通：(攻撃 - 防御、最低1) × 0.9～1.1、最低1。
    /// </summary>
    public static long DamageAmount(int atk, int def)
    {
        // Atk 5 against def 8 gives max(1, -3) = 1, times 0.9 to 1.1 truncates to 0 or 1, and the
        // outer max makes it 1; atk 12 against def 2 gives 10, so 9 to 11.
        return Math.Max(1L, (long)(Math.Max(1, atk - def) * UnityEngine.Random.Range(0.9f, 1.1f)));
    }

    public void DamageCalc(Enemy e)
    {
        long damage = DamageAmount(e.status.atk, friendStatus.def);
        friendStatus.nowHp -= damage;
        EffectCanvas.ShowDamageText(transform.position, damage + "");

        if (friendStatus.nowHp <= 0)
        {
            // 倒れた：行を死亡状態にして呼び出しを解く
            friendStatus.nowHp = 0;

            // openContntNumber must still name the summoned row here; it is set to -1 only
            // afterward.
            FriendContent content = CommonCanvas.s_commonCanvas.friendPanel.contentList[FriendPanel.openContntNumber];
            content.isDeath = true;
            content.friendStatus.nowHp = 0;

            FriendPanel.openContntNumber = -1;

            RemoveHit();

            gameObject.SetActive(false);
        }
    }

    public void RemoveHit()
    {
        for (int i = 0; i < hitEnemyList.Count; i++)
        {
            if (hitEnemyList[i] != null)
            {
                hitEnemyList[i].isHitedFriend = false;
            }
        }
        hitEnemyList.Clear();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        Enemy enemy = col.GetComponent<Enemy>();
        if (enemy != null && !hitEnemyList.Contains(enemy))
        {
            hitEnemyList.Add(enemy);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        Enemy enemy = col.GetComponent<Enemy>();
        if (enemy != null)
        {
            hitEnemyList.Remove(enemy);
        }
    }
}
