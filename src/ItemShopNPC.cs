/*
 * A shop keeper NPC. Touching the Hero opens the rare shop panel when this object is tagged
 * RareShop, and the item shop panel otherwise.
 */
using UnityEngine;

public class ItemShopNPC : NPC {

	void OnCollisionEnter2D(Collision2D col) {
		if (col.gameObject.tag == "Hero" && this.tag == "RareShop") {
			CommonCanvas.s_commonCanvas.OpenRareShopPanel ();
		} else if (col.gameObject.tag == "Hero" && this.tag != "RareShop") {
			CommonCanvas.s_commonCanvas.OpenItemShopPanel ();
		}
	}

	public override void HitedHero(){

	}
}
