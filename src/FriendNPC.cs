/*
 * HitedHero hands its FriendTextSet and its own object to the friend text box; Start checks the
 * saved slot named by friendNumber.
 */
using UnityEngine;

/// <summary>
/// 仲間になってくれる人。触れると FriendTextBox で勧誘の会話を開く。仲間になった後は現れない。
/// </summary>
public class FriendNPC : NPC {

	public FriendTextSet friendTextSet;

	void Start(){
		if (SaveData.Instance.friendDataList [friendTextSet.friendNumber].getBoolInt != 0) {
			Destroy (gameObject);
		}
	}

	public override void HitedHero(){
		CommonCanvas.s_commonCanvas.friendTextBox.Init (friendTextSet, gameObject);
	}
}
