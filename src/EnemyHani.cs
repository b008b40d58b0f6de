using UnityEngine;

/// <summary>
/// Child range trigger that flags the parent enemy as touching the hero from farther away than the
/// body collider.
/// </summary>
public class EnemyHani : MonoBehaviour
{
    Enemy enemy;

    private void Awake()
    {
        enemy = transform.parent.GetComponent<Enemy>();

        // Moved to the default layer on wake.
        gameObject.layer = 0;
    }

    private void Update()
    {
        // Off while the parent is dead so the hero does not get re-flagged while the body is
        // hidden, and on again once it respawns.
        GetComponent<Collider2D>().enabled = enemy.status.hp > 0;
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.tag == "Hero")
        {
            enemy.isHitedHero = true;
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {

        if (col.tag == "Hero")
        {
            enemy.isHitedHero = false;
        }

    }
}
