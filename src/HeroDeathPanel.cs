/*
 * Death screen. Init halves the saved gold at once and remembers the old amount. After a 4-second
 * delay it offers a choice: Continue pays CONTINUE_AMOUNT red crystals to restore the gold and
 * restart the hero; TranditionHome keeps the loss and loads the Home scene. Update re-checks every
 * frame whether the player can afford to continue.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

public class HeroDeathPanel : MonoBehaviour
{
		const int CONTINUE_AMOUNT = 1;

	public GameObject buttonParent;
		public Button yesButton;
		public Text haveCrystalText;

		public static  bool isOpenHeroDeathPanel;

		public static bool isDeathHome;

		int nowGold;

		void Update() {
				YesButtonCheck();
		}

		public void Init() {
				gameObject.SetActive(true);
				isOpenHeroDeathPanel = true;

				nowGold = SavableSingleton<SaveData>.Instance.moneyData.gold;
				// Integer division drops the remainder, for example 101 gold becomes 50. The
				// halved value is saved before any choice, so leaving the game here keeps the
				// loss.
				SavableSingleton<SaveData>.Instance.moneyData.gold /= 2;
				SavableSingleton<SaveData>.Instance.Save();

			buttonParent.SetActive(false);
			// The music is lowered while the panel is open; both exit paths set it back to 1.0.
			SoundManager.Instance.volume.BGM = 0.3f;
			StartCol();
		}

		void StartCol() {
			StartCoroutine("ButtonOpenCol");
		}

		IEnumerator ButtonOpenCol() {
			SoundManager.Instance.PlaySE(10);
			yield return new WaitForSeconds(4.0f);

			buttonParent.SetActive(true);
		}

		IEnumerator WaitClose() {
				yield return new WaitForSeconds(1.0f);
			Hero.s_hero.touchPoint.WaitHero();
				gameObject.SetActive(false);
				isOpenHeroDeathPanel = false;
		}

		void YesButtonCheck() {
				if (SavableSingleton<SaveData>.Instance.moneyData.redCrystal < CONTINUE_AMOUNT) {
						yesButton.interactable = false;
				}
				else {
						yesButton.interactable = true;
				}

				haveCrystalText.text = "所持数 x " + SavableSingleton<SaveData>.Instance.moneyData.redCrystal;
		}

		public void TranditionHome() {			
				isDeathHome = true;

				SoundManager.Instance.PlaySE(0);  
				// LoadScene takes effect on the next frame, so the lines below still run.
				// isDeathHome remains set as a static flag.
				UnitySceneManager.LoadScene("Home");

				SoundManager.Instance.volume.BGM = 1.0f;
				Header.s_header.SetMoneyText();
			Hero.s_hero.touchPoint.WaitHero();
			// Hides the panel and clears isOpenHeroDeathPanel after one second.
			StartCoroutine("WaitClose");
				
		}

		public void Continue() {
			// Disabled at once so a second tap can't spend crystals twice; Update sets it again
			// from the crystal count.
			yesButton.interactable = false;

				SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= CONTINUE_AMOUNT;
				SavableSingleton<SaveData>.Instance.moneyData.gold = nowGold;

				SavableSingleton<SaveData>.Instance.Save();

				Header.s_header.SetMoneyText();
				SoundManager.Instance.volume.BGM = 1.0f;

				Hero.s_hero.SetReStart();

			Hero.s_hero.touchPoint.WaitHero();

				gameObject.SetActive(false);
				isOpenHeroDeathPanel = false;
		}

		public void OpenKakinPanel() {
			CommonCanvas.s_commonCanvas.OpenShopPanel();
		}
}
