/*
 * Dialogue box for recruiting a friend NPC. Init stores a FriendTextSet and the NPC object and
 * shows the first talk line. Each PressBoxButton shows the next line; on the last line it shows
 * yes/no buttons and the red-crystal cost. Yes spends the crystals, marks the friend as gained and
 * destroys the NPC; No shows the refusal text. Either choice sets isEnd (Yes only after one
 * second), and the next box press closes the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

/// <summary>
/// Serializable data for one recruitable friend: its friendNumber index, its talk lines, its
/// red-crystal cost and its refusal line.
/// </summary>
[System.Serializable]
public class FriendTextSet {

	public int friendNumber;
	[Multiline]
	public string[] talkList;
	public int value;
	[Multiline]
	public string noString;
}

public class FriendTextBox : MonoBehaviour
{
		public Text talkText;
		public Text msgText;
		public GameObject kakkoText;
		public Button yesButton;
		public Button noButton;
		public Text valueText;

		/// <summary>
		/// Index of the next talk line to show; ShowTalkText advances it after each line.
		/// </summary>
		int count;

		FriendTextSet textSet;

		/// <summary>
		/// Once true, the next PressBoxButton call closes the box.
		/// </summary>
		bool isEnd;

		GameObject friendObject;

		public void Init(FriendTextSet friendTextSet, GameObject friendNPC) {
				CommonCanvas.isSomeThingPanelOpen = true;
			friendObject = friendNPC;
				isEnd = false;

				msgText.text = string.Empty;
				talkText.text = string.Empty;
				yesButton.gameObject.SetActive(false);
				noButton.gameObject.SetActive(false);
				kakkoText.SetActive(true);

			textSet = friendTextSet;
			
			gameObject.SetActive(true);

			count = 0;
			ShowTalkText();
		}


		public void ShowTalkText() {
			SoundManager.Instance.PlaySE(3);
			try {
				// A count past the end of talkList shows a placeholder instead of throwing.
				talkText.text = textSet.talkList[count];	
			}
			catch(System.IndexOutOfRangeException) {
				talkText.text = "!!!";
			}
			
			kakkoText.SetActive(true);
			count++;
		}		

		public void PressBoxButton() {
			try {
				// A missing text set or talk list throws here, and the box then closes instead of
				// advancing.
				var capa = textSet.talkList.Length;
			}
			catch (System.NullReferenceException) {
				gameObject.SetActive(false);
				CommonCanvas.isSomeThingPanelOpen = false;

				return;
			}

			// Lines advance until the last one, which also shows the buttons and the cost.
			// Example: with 3 lines count is 1 after Init; presses show line 2, then line 3 with
			// the buttons. A one-line talk showed its line at Init, so its first press brings only the buttons.
			if (count + 1 < textSet.talkList.Length) {
					ShowTalkText();
			}
			else if (count + 1 == textSet.talkList.Length || count == 1 && textSet.talkList.Length == 1) {
					if (count < textSet.talkList.Length) ShowTalkText(); else count++;
					yesButton.gameObject.SetActive(true);
					noButton.gameObject.SetActive(true);

			valueText.text = "x " + textSet.value;

					// Yes stays disabled while the player has fewer red crystals than the cost.
					if (SavableSingleton<SaveData>.Instance.moneyData.redCrystal < textSet.value) {
							yesButton.interactable = false;
					}
					else {
							yesButton.interactable = true;						
					}	

			}

			if (isEnd) {
				SelfClose();			
			}
		}

	public void PressYesButton() {
		SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= textSet.value;
		// friendNumber indexes both the saved friend list and friendPanel.contentList, so the two
		// must line up.
		SavableSingleton<SaveData>.Instance.friendDataList[textSet.friendNumber].getBoolInt = 1;
		SavableSingleton<SaveData>.Instance.Save();
		Header.s_header.SetMoneyText();
			SoundManager.Instance.PlaySE(18);

		yesButton.gameObject.SetActive(false);
		noButton.gameObject.SetActive(false);
		kakkoText.SetActive(false);
		talkText.text = string.Empty;

		string name = CommonCanvas.s_commonCanvas.friendPanel.contentList[textSet.friendNumber].charaNameText.text;
		msgText.text = "<color=yellow>" + name + "</color> が仲間になりました。";

		Destroy(friendObject);

		// The one-second delay keeps the joined message visible before a box press can close the
		// panel.
		StartCoroutine("SetEnd");
	}

	IEnumerator SetEnd() {
		yield return new WaitForSeconds(1.0f);
		isEnd = true;
	}

	public void PressNoButton() {
		SoundManager.Instance.PlaySE(3);
		yesButton.gameObject.SetActive(false);
		noButton.gameObject.SetActive(false);
		talkText.text = textSet.noString;

			isEnd = true;
	}

	public void SelfClose() {
				SoundManager.Instance.PlaySE(1);
				gameObject.SetActive(false);

				CommonCanvas.isSomeThingPanelOpen = false;
		}
}
