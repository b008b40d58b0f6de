/*
 * Top bar that shows the stage name and the gold, blue-crystal and red-crystal counts from the
 * save data. It keeps one copy through s_header, and SetHeaderEnable shows or hides all header
 * buttons together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

public class Header : MonoBehaviour
{
		public static Header s_header;

		public Text stageNameText;
		public Text goldText;
		public Text blueText;
		public Text redText;

	public GameObject[] headerButton;

		void Awake() {
				// Duplicates are found by type, not by tag. The surviving copy fills in the money
				// text once at start.
				Header[] objects = FindObjectsOfType<Header>();
				if(objects.Length > 1) {
						Destroy(this.gameObject);
						return;
				}

				s_header = this;

				SetMoneyText();
		}

		public void SetHeaderEnable(bool b) {
				for(int i = 0; i < headerButton.Length; i++) {
						headerButton[i].SetActive(b);
				}
		}

		/// <summary>
		/// Copies the name last set by CommonCanvas.ShowStageLogo.
		/// </summary>
		public void SetStageName() {
			stageNameText.text = CommonCanvas.s_commonCanvas.stageNameString;
		}

		public void SetMoneyText() {
				goldText.text =  SavableSingleton<SaveData>.Instance.moneyData.gold + string.Empty;
				blueText.text =  SavableSingleton<SaveData>.Instance.moneyData.blueCrystal + string.Empty;
				redText.text =  SavableSingleton<SaveData>.Instance.moneyData.redCrystal + string.Empty;
		}
}
