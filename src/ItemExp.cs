/*
 * Item whose use runs the base ItemScript use and then plays sound effect 4.
 */
using UnityEngine;

public class ItemExp : ItemScript
{

    public override void UseItem()
    {

        base.UseItem();

        SoundManager.Instance.PlaySE(4);

    }

}
