/*
 * An NPC whose talk opens rankinguPanel by calling its Init.
 */
using UnityEngine;

public class RankingNPC : NPC {

	public override void HitedHero(){
		CommonCanvas.s_commonCanvas.rankinguPanel.Init ();
	}
}
