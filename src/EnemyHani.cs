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
        // Turned off once the parent dies so the hero does not get re-flagged while the body is
        // hidden.
        if (enemy.status.hp <= 0)
        {
            GetComponent<Collider2D>().enabled = false;
        }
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
