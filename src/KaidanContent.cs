/*
 * Map-selection entry that stores a one-based map number. It shows a "new" badge for maps above
 * the highest one pressed so far, and loads that map's scene when pressed.
 */
using UnityEngine;

using UnityEngine.UI;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

public class KaidanContent : MonoBehaviour
{
		int mapNumber;
		public GameObject newImageObject;

		public void Init(int num) {
				mapNumber = num + 1;
				// pressMapRank is the highest map number ever pressed. For example, num 2 gives
				// map 3, and the badge shows while the rank is 2 or less.
				if (SavableSingleton<SaveData>.Instance.pressMapRank < mapNumber) {
						newImageObject.SetActive(true);
				}
				else {
						newImageObject.SetActive(false);
				}

				gameObject.SetActive(true);
		}

		public void UraInit(int num) {
				mapNumber = num + 1;				
				newImageObject.SetActive(false);

				gameObject.SetActive(true);
		}

		public void PressButton() {
				// The rank only rises, so pressing an older map doesn't lower it. The scene name
				// is "Game" plus the number, for example "Game3".
				if(SavableSingleton<SaveData>.Instance.pressMapRank < mapNumber) {
					SavableSingleton<SaveData>.Instance.pressMapRank = mapNumber;
					SavableSingleton<SaveData>.Instance.Save();
				}
				UnitySceneManager.LoadSceneAsync("Game" + mapNumber);
				FindObjectOfType<KaidanPanel>().TranditionClose();
				SoundManager.Instance.PlaySE(11);
		}
}
