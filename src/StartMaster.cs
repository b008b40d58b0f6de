/*
 * Prologue scene starter. It plays BGM 0, shows the scene's text lines in the common text box, and
 * adds three of item 0 to the saved stock each time Start runs.
 */
using UnityEngine;

public class StartMaster : MonoBehaviour {
   [Multiline]
    public string[] stringList;

	// Use this for initialization
	void Start () {
		SoundManager.Instance.PlayBGM(0);
		CommonCanvas.s_commonCanvas.textBox.GetText(stringList);
		++SavableSingleton<SaveData>.Instance.itemSaveDataList[0].haveAmount;
		++SavableSingleton<SaveData>.Instance.itemSaveDataList[0].haveAmount;
		++SavableSingleton<SaveData>.Instance.itemSaveDataList[0].haveAmount;

		SavableSingleton<SaveData>.Instance.Save();
	}

}
