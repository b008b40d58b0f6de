/*
 * Places a one-time crystal pickup. Its collected flag lives in save data at oneDropItemNumber, so
 * Awake removes the pickup if it was already collected. When the Hero touches it, the trigger
 * marks it collected, credits red or blue crystals, saves, refreshes the header, shows a message
 * and destroys the pickup.
 */
using UnityEngine;

public class OneDropItem : MonoBehaviour
{
    //セーブに書き込む番た000001111101 左から0始まり
    public int oneDropItemNumber;

    //青クリスタ　または　赤クリスタ
    public int amount;
    public bool isRed;

    private void Awake()
    {
        if (SavableSingleton<SaveData>.Instance.oneDropItemList[oneDropItemNumber] !=0)
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Hero")
        {
            // The flag is saved before the crystals are credited, and the data is saved again
            // afterwards.
            SavableSingleton<SaveData>.Instance.oneDropItemList[oneDropItemNumber] = 1;
            SavableSingleton<SaveData>.Instance.Save();

            string[] stArray = new string[1];
            if (isRed)
            {
                SavableSingleton<SaveData>.Instance.moneyData.redCrystal += amount;
                stArray[0] = "<color=red>赤の秘石</color>を" + amount + "個手に入れた。";
            }
            else
            {
                SavableSingleton<SaveData>.Instance.moneyData.blueCrystal += amount;
                stArray[0] = "<color=blue>ブルーメタル</color>を" + amount + "個手に入れた。";
            }

            SavableSingleton<SaveData>.Instance.Save();
            Header.s_header.SetMoneyText();
            CommonCanvas.s_commonCanvas.textBox.GetMessageText(stArray);

            Destroy(this.gameObject);
        }
    }
}
