/*
 * Every public show method ends in Open, which flags a panel as open, stops the hero, stores the
 * pages, resets count to 0 and shows page 0. PressBoxButton advances count, and once count passes
 * the last page it plays the close sound, releases the hero with WaitHero and hides the box. With
 * three pages, the first and second presses show pages 1 and 2, and the third press closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 会話・メッセージ用の箱。押すたびに次のページ、最後のページの次で閉じる。
/// </summary>
public class TextBox : MonoBehaviour
{
	public Text talkText;
	public GameObject kakkoText;	// 会話のときだけ出す括弧（システムメッセージでは隠す）

	string[] pageList;
	int count;

	public void GetText(string[] talkList) {
		Open(talkList, true);
	}

	public void GetMessageText(string[] msgList) {
		Open(msgList, false);
	}

	public void ShowRandomText(string[] talkList) {
		// 一行だけランダムに選ぶ
		Open(new string[] { talkList[Random.Range(0, talkList.Length)] }, true);
	}

	/// <summary>
	/// 会話の後に、次のレベルまでの経験値を一ページ足す。
	/// </summary>
	public void ShowLevelText(string[] talkList) {
		string[] list = new string[talkList.Length + 1];
		talkList.CopyTo(list, 0);
		list[talkList.Length] = "次のレベルまで あと " + Hero.s_hero.nextLevelAmount + " EXP";
		Open(list, true);
	}

	void Open(string[] list, bool isTalk) {
		CommonCanvas.isSomeThingPanelOpen = true;
		Hero.s_hero.touchPoint.MoveStopOnly();

		pageList = list;
		count = 0;
		kakkoText.SetActive(isTalk);
		ShowPage();

		gameObject.SetActive(true);
	}

	void ShowPage() {
		SoundManager.Instance.PlaySE(3);
		// An empty page list shows blank text, and the first press then closes.
		talkText.text = count < pageList.Length ? pageList[count] : string.Empty;
	}

	/// <summary>
	/// 箱全体のボタン。最後のページを読んだ後に押すと閉じて勇者を動けるようにする。
	/// </summary>
	public void PressBoxButton() {
		count++;
		if (count < pageList.Length) {
			ShowPage();
		}
		else {
			SoundManager.Instance.PlaySE(1);
			Hero.s_hero.touchPoint.WaitHero();
			gameObject.SetActive(false);
		}
	}
}
