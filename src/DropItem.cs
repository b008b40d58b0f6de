/*
 * A pickup that the Hero collects on touch. It adds amount to the red or blue currency chosen by
 * isRed, saves, refreshes the header money text, shows a one-line message and then destroys
 * itself.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {

	public int amount;

	public bool isRed;

	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag == "Hero") {
			string[] str = new string[1];
			if (isRed) {
				SaveData.Instance.moneyData.redCrystal += amount;
				str [0] = "<color=red>赤の秘石</color>を" + amount + "個手に入れた。";
			} else {
				SaveData.Instance.moneyData.blueCrystal += amount;
				str [0] = "<color=blue>ブルーメタル</color>を" + amount + "個手に入れた。";
			}

			SaveData.Instance.Save ();
			Header.s_header.SetMoneyText ();

			CommonCanvas.s_commonCanvas.textBox.GetMessageText (str);

			Destroy (gameObject);
		}
	}
}
