/*
 * Opens the equipment shop panel when the Hero collides with this NPC; HitedHero does nothing.
 */
using UnityEngine;

public class SoubiShopNPC : NPC
{
    public override void HitedHero()
    {

    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Hero")
        {
            CommonCanvas.s_commonCanvas.OpenSoubiShopPanel();
        }
    }
}
