/*
 * UseItem gives the hero expAmount only when it is positive; subclasses may override it.
 */
using UnityEngine;

/// <summary>
/// アイテムの基本。経験値アイテムの経験値はここで入る（回復アイテムは expAmount 0）。
/// </summary>
public class ItemScript : MonoBehaviour
{
	public ItemStatus itemStatus;
	public int expAmount;

	public virtual void UseItem(){
		if (expAmount > 0) {
			Hero.s_hero.AddHeroExp (expAmount);
		}
	}
}
