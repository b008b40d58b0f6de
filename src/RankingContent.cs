/*
 * Fills one ranking row from a TourokuHeroData. It shows the zero-based no as a one-based rank and
 * tints the row red when the userId matches the saved player's.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingContent : MonoBehaviour
{
    public Text noText;
    public Text nameText;
    public Text levelText;
    public Text tenseiText;

    public void Init(int no ,TourokuHeroData d)
    {
        if (d.userId == SavableSingleton<SaveData>.Instance.userId)
        {
            GetComponent<Image>().color = new Color32(0xff, 0x3c, 0x3c, 0xff);
        }

        // Example: no 0 is shown as 1位.
        noText.text = (no + 1) + "位";
        nameText.text = d.heroName;
        levelText.text = "Lv." + d.level;
        tenseiText.text = "転生" + d.tenseiCount + "回";
    }
}
