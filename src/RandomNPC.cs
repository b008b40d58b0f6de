/*
 * An NPC whose talk sends talkList through the text box's ShowRandomText.
 */
using UnityEngine;

public class RandomNPC : NPC {

	public override void HitedHero(){
		CommonCanvas.s_commonCanvas.textBox.ShowRandomText (talkList);
	}
}
