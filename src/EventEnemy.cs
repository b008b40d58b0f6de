/*
 * Enemy variant whose respawn picks a template the same way Enemy.ReCreate does, but builds its
 * stats with EventInit. It passes nowRate, which comes from the scene's
 * GameMaster.eventStrongRate, or 1 when the scene has none.
 */
using System;
using UnityEngine;

public class EventEnemy : Enemy
{
    public override void ReCreate()
    {

        // Same rare roll and list choice as the base. A roll of 0 to 4 out of 0 to 99 takes
        // s_rareEnemy; otherwise it uses the strong list when flagged and non-empty, and list 1 in
        // every other case.
        int randamInt = UnityEngine.Random.Range(0, 100);

        status = new EnemyStatus();

        Enemy enemy;
        
        if (randamInt < RARE_ENMEY_RATE)
        {
            enemy = GameMaster.s_rareEnemy.GetComponent<Enemy>();
        }
        else if (isStrongEnemyBool && GameMaster.s_randamEnemyList2.Length != 0)
        {
            int randam2Int = UnityEngine.Random.Range(0, GameMaster.s_randamEnemyList2.Length);
            enemy = GameMaster.s_randamEnemyList2[randam2Int].GetComponent<Enemy>();
        }
        else
        {
            int randamInt1 = UnityEngine.Random.Range(0, GameMaster.s_randamEnemyList1.Length);
            enemy = GameMaster.s_randamEnemyList1[randamInt1].GetComponent<Enemy>();
        }
           

        childImage.GetComponent<SpriteRenderer>().sprite = enemy.childImage.GetComponent<SpriteRenderer>().sprite;

        
        // EventInit with nowRate takes the place of the base class's Init call here.
        status.EventInit(enemy.status, nowRate);

        maxHp = status.defaultHp;

        OtherStatusInit(enemy);

        CalcHpBar();

        GetComponent<Collider2D>().enabled = true;

        childBar.SetActive(true);
        childAtkBar.SetActive(true);
        childImage.SetActive(true);

        transform.position = new Vector3(defaultPos.x + UnityEngine.Random.Range(-addCreateRandomPosX, addCreateRandomPosX),
            defaultPos.y + UnityEngine.Random.Range(-addCreateRandomPosY, addCreateRandomPosY),
                                         defaultPos.z);

        EffectCanvas.ShowEnemyCreate(transform.position);


    }
    
}
