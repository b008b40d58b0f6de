/*
 * Stat-point allocation panel. Init loads the unspent points into nokoriPoint and clears the
 * pending per-stat additions in nowPointList. The plus, minus and half buttons move points between
 * the two and only change this panel's state. Holding a plus or minus button repeats the action
 * through Update. PressDecideButton writes everything to the save data; PressResetButton returns
 * all spent points for 5 red crystals. After each change, PointButtonCheck updates which buttons
 * can be pressed.
 */
using UnityEngine;

using UnityEngine.UI;

public class FuriwakePanel : MonoBehaviour
{
    public GameObject FuriwakeResetButton;

    public Button decideButton;
		public Text pointAmoutText;

		public Text[] statusTextList;
		public Text[] addStatusTextList;

    public Button[] plusButtonList;
    public Button[] mainasuButtonList;
    public Button[] halfButtonList;

	/// <summary>
	/// Points still unassigned during this session; they are written back to furiwakePoint only on
	/// decide.
	/// </summary>
	int nokoriPoint;

		bool isNagaoshi;
		bool push;
		bool isPlus;

		float buttonTimer;
		int listNumber;

		/// <summary>
		/// Points added to each of the five stats during this session, not yet saved.
		/// </summary>
		int[] nowPointList = new int[5];

		void Update() {

			if(push) {
				// A press turns into a hold after 0.6 seconds. From then on the action repeats
				// whenever more than 0.03 seconds have passed since the last repeat, which at the
				// 24 fps cap is about every frame.
				buttonTimer += Time.deltaTime;
				if(buttonTimer > 0.6f) {
					isNagaoshi = true;
				}

				if(buttonTimer > 0.03f && isNagaoshi) {
					buttonTimer = 0f;
					if(isPlus) {
						// Repeats stop at zero so a hold can't push either counter below zero.
						if(nokoriPoint > 0) {
							PressPlusButton(listNumber);
						}
					}
					else {
						if(nowPointList[listNumber] > 0) {
							PressMainasuButton(listNumber);
						}
					}
				}
			}
		}

		/// <summary>
		/// Called on pointer down; PushUp or PushUpMainasu must follow to stop the repeats.
		/// </summary>
		public void PushDown(int listNum) {
			this.listNumber = listNum;
			isPlus = true;
			push = true;
		}

		public void PushUp(int listNum) {
			this.listNumber = listNum;
			isNagaoshi = false;
			push = false;
			buttonTimer = 0f;
		}

		public void PushDownMainasu(int listNum) {
			this.listNumber = listNum;
			isPlus = false;
			push = true;
		}

		public void PushUpMainasu(int listNum) {
			this.listNumber = listNum;
			isNagaoshi = false;
			push = false;
			buttonTimer = 0f;
		}

		public void PressHalfButton(int listNum) {
				SoundManager.Instance.PlaySE(0);
				// Moves half of the remaining points, rounded down, to one stat. For example, with
				// 7 remaining, 3 go to the stat and 4 stay.
				var half = nokoriPoint / 2;
				nokoriPoint -= half;
				pointAmoutText.text = nokoriPoint + string.Empty;

				nowPointList[listNum] += half;
				addStatusTextList[listNum].text = "+" + nowPointList[listNum];
				PointButtonCheck();
		}

		public void PressPlusButton(int listNum) {
				SoundManager.Instance.PlaySE(0);
				--nokoriPoint;
				pointAmoutText.text = nokoriPoint + string.Empty;

			++nowPointList[listNum];
			addStatusTextList[listNum].text = "+" + nowPointList[listNum];
			PointButtonCheck();
		}

		public void PressMainasuButton(int listNum) {
				SoundManager.Instance.PlaySE(0);
				++nokoriPoint;
				pointAmoutText.text = nokoriPoint + string.Empty;

				--nowPointList[listNum];
				addStatusTextList[listNum].text = "+" + nowPointList[listNum];
				PointButtonCheck();
		}

    public void PressDecideButton()
    {
        // Remaining points replace the saved pool and the pending points are added to the saved
        // stats. The Init call that follows zeroes nowPointList, so a second press can't add the
        // same points again.
        SavableSingleton<SaveData>.Instance.heroSaveData.furiwakePoint = nokoriPoint;
        for (int i = 0; i < nowPointList.Length; i++)
        {
            SavableSingleton<SaveData>.Instance.heroSaveData.pointList[i] += nowPointList[i];
        }

        Hero.s_hero.status.HeroStatusInit();
        Hero.s_hero.CalcHpBar();

        FindObjectOfType<StatusPanel>().Init();

        SavableSingleton<SaveData>.Instance.Save();
        Init();
    }

    public void PressResetButton() {
		SoundManager.Instance.PlaySE(0);
		// Takes 5 red crystals, sets every saved stat allocation to zero and adds their sum back
		// to the pool. For example, allocations 3, 0, 2, 0, 1 return 6 points.
		SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= 5;

		int point = 0;

			for(int i = 0; i < SavableSingleton<SaveData>.Instance.heroSaveData.pointList.Length; i++) {
				point += SavableSingleton<SaveData>.Instance.heroSaveData.pointList[i];
				SavableSingleton<SaveData>.Instance.heroSaveData.pointList[i] = 0;
			}

		SavableSingleton<SaveData>.Instance.heroSaveData.furiwakePoint += point;
		SavableSingleton<SaveData>.Instance.Save();

		Hero.s_hero.status.HeroStatusInit();
		Hero.s_hero.CalcHpBar();
		Header.s_header.SetMoneyText();
		Init();
	}

		public void Init() {
				SoundManager.Instance.PlaySE(0);

				// The reset button appears only above level 20 and is pressable only with at least
				// 5 red crystals.
				if (Hero.s_hero.status.level > 20) {
						FuriwakeResetButton.SetActive(true);
						if (SavableSingleton<SaveData>.Instance.moneyData.redCrystal < 5) {
							FuriwakeResetButton.GetComponent<Button>().interactable = false;
						}
						else {
								FuriwakeResetButton.GetComponent<Button>().interactable = true;
						}
				}
				else {
						FuriwakeResetButton.SetActive(false);
				}

				nokoriPoint = SavableSingleton<SaveData>.Instance.heroSaveData.furiwakePoint;
				pointAmoutText.text = nokoriPoint + string.Empty;

				for (int i = 0; i < statusTextList.Length; i++) {
					statusTextList [i].text = SavableSingleton<SaveData>.Instance.heroSaveData.pointList [i] + string.Empty;
					nowPointList[i] = 0;
					addStatusTextList[i].text = "+" + nowPointList[i];
				}
				PointButtonCheck();

				gameObject.SetActive(true);
		}


		void PointButtonCheck() {
				bool hantei = false;

				for (int i = 0; i < nowPointList.Length; i++) {
						// Half is disabled at 1 or fewer points, since half of 1 rounds down to 0.
						// Plus is disabled only at 0.
						if (nokoriPoint <= 1) {
								halfButtonList[i].interactable = false;
								if (nokoriPoint <= 0) {
										plusButtonList[i].interactable = false;
								}
								else {
										plusButtonList[i].interactable = true;
								}
						}
						else {
								halfButtonList[i].interactable = true;
								plusButtonList[i].interactable = true;
						}

						// Minus is enabled only for stats with pending points. Decide needs at
						// least one pending point.
						if (nowPointList[i] > 0) {
								mainasuButtonList[i].interactable = true;
								hantei = true;
						}
						else {
								mainasuButtonList[i].interactable = false;
						}
				}

				if (hantei) {
						decideButton.interactable = true;
				}
				else {
						decideButton.interactable = false;
				}
		}

		public void SelfClose() {
			SoundManager.Instance.PlaySE(1);

				FindObjectOfType<StatusPanel>().Init();

				gameObject.SetActive(false);
		}
}
