/*
 * Trigger object for rebirth. On contact with the hero it opens the rebirth panel at level 100 or
 * above, and otherwise shows its talk lines.
 */
using UnityEngine;

public class TenseiObject : MonoBehaviour {

   [Multiline]
    public string[] talkList;

	void OnCollisionEnter2D(Collision2D col) {
		if(col.gameObject.tag == "Hero") {
			if (Hero.s_hero.status.level >= 100) {
				CommonCanvas.s_commonCanvas.OpenTenseiPanel();
			}
			else {
				CommonCanvas.s_commonCanvas.textBox.GetText(talkList);
			}
		}
	}
}
