/*
 * Healing item: after the base use, it plays a sound and heals the hero by heelAmount, where -1
 * means HeelMax.
 */
using UnityEngine;

public class HeelItem : ItemScript
{

    public int heelAmount;

    public override void UseItem()
    {

        base.UseItem();

        SoundManager.Instance.PlaySE(6);

        if(heelAmount == -1){
            Hero.s_hero.HeelMax();
        }else{
            Hero.s_hero.Heel(heelAmount);
        }
       
       
    }

}
