/*
 * Awake and Start set up the Home scene, and Start saves once at its end, so the firstGame flag
 * and any restore after a death land in the same save. ShowRewardedAd passes HandleShowResult as
 * the callback, and that callback adds the reward only for a finished view.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Home シーンの進行。動画広告の報酬もここで渡す（DougaPanel から呼ばれる）。
/// </summary>
public class HomeMaster : MonoBehaviour {

	void Awake(){
		// 村はいつも表（裏になるのは裏の一覧から入ったマップだけ）
		CommonCanvas.isUraBool = false;
	}

	void Start(){
		// 一度 Home に来たら次回からはタイトルから直接 Home へ
		SaveData.Instance.firstGame = 1;

		// やられて戻ってきた時は全回復し、仲間も生き返らせる
		if (HeroDeathPanel.isDeathHome) {
			Hero.s_hero.SetReStart ();
			CommonCanvas.s_commonCanvas.friendPanel.ResetAllFriend ();
			// 呼び出しは解かれたので、出ていた仲間も引っ込める
			if (Friend.s_friend != null) {
				Friend.s_friend.RemoveHit ();
				Friend.s_friend.gameObject.SetActive (false);
			}
			// Cleared so the revive runs only once per return from death.
			HeroDeathPanel.isDeathHome = false;
		}

		SaveData.Instance.Save ();
	}

	public void ShowRewardedAd(){
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;
		Advertisement.Show ("rewardedVideo", options);
	}

	void HandleShowResult(ShowResult result){
		// 最後まで見た時だけ赤の秘石を1つ
		if (result == ShowResult.Finished) {
			SaveData.Instance.moneyData.redCrystal += 1;
			SaveData.Instance.Save ();
			Header.s_header.SetMoneyText ();
		}
	}
}
