/*
 * Shows one row of the upgrade shop: a SoubiStatus with its upgrade cost in blue crystals.
 * KyokaSoubi raises the stored plus level by one, re-Inits the shared gear in Soubi and spends the
 * cost. It then rechecks every row under contentBG2, redraws this row, updates the header money
 * and saves. listIndex stands for both lists: below 100 is a weapon and 100 to 199 is armor offset
 * by 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoubiKyokaContent : MonoBehaviour
{
    public Image soubiImage;
    public Text soubiName;
    public Image zokuseiImage;

    public Text plusAmount;

    public Text hpText;
    public Text atkText;
    public Text defText;
    public Text spText;
    public Text luckText;

    public Button buyButton;
    public Text valueText;

    private SoubiStatus selfStatus;
    private int listIndex;
    void Start()
    {

    }

    void Update()
    {

    }

    public void SetContent(SoubiStatus st, int index)
    {
        selfStatus = st;
        listIndex = index;
        soubiImage.sprite = st.soubiImage;
        soubiName.text = st.soubiName;

        zokuseiImage.sprite = CommonCanvas.s_commonCanvas.zokuseiImageList[st.zokuseiNum];

        // Set only once here, because Init never changes cost.
        valueText.text = st.cost + string.Empty;

        Koushin();
    }

    private void Koushin()
    {
        if (selfStatus.plusAmount != 0)
        {
            plusAmount.text = "+" + selfStatus.plusAmount;
        }
        else
        {
            plusAmount.text = string.Empty;
        }

        hpText.text = selfStatus.hp + string.Empty;
        atkText.text = selfStatus.atk + string.Empty;
        defText.text = selfStatus.def + string.Empty;
        spText.text = selfStatus.speed + string.Empty;
        luckText.text = selfStatus.luck + string.Empty;

        // Runs after every redraw, so the buy button reflects the current crystal count.
        CheckButton();
    }

    public void KyokaSoubi()
    {
        SoundManager.Instance.PlaySE(2);
        Debug.Log("装備の強化");
        // Example: listIndex 105 upgrades bouguList[5]. An index of 200 or more changes no gear
        // but still plays the sound, refreshes and saves.
        if (listIndex < 100)
        {
            SavableSingleton<SaveData>.Instance.bukiSaveDataList[listIndex].plusAmount += 1;
            int plus = SavableSingleton<SaveData>.Instance.bukiSaveDataList[listIndex].plusAmount;
            Soubi.s_soubi.bukiList[listIndex].Init(plus);
            // Points the row at the re-Inited entry so that Koushin shows the new stats.
            selfStatus = Soubi.s_soubi.bukiList[listIndex];
            SavableSingleton<SaveData>.Instance.moneyData.blueCrystal -= Soubi.s_soubi.bukiList[listIndex].cost;
        }
        else if (listIndex >= 100 && listIndex < 200)
        {
            SavableSingleton<SaveData>.Instance.bouguSaveDataList[listIndex-100].plusAmount += 1;
            int plus = SavableSingleton<SaveData>.Instance.bouguSaveDataList[listIndex - 100].plusAmount;
            Soubi.s_soubi.bouguList[listIndex-100].Init(plus);
            selfStatus = Soubi.s_soubi.bouguList[listIndex - 100];
            SavableSingleton<SaveData>.Instance.moneyData.blueCrystal -= Soubi.s_soubi.bouguList[listIndex - 100].cost;
        }
        
        // Every upgrade row is rechecked, because spending crystals can make other rows
        // unaffordable.
        foreach (Transform t in CommonCanvas.s_commonCanvas.soubiShopPanel.contentBG2.transform)
        {
            t.GetComponent<SoubiKyokaContent>().CheckButton();
        }

        Koushin();
        Header.s_header.SetMoneyText();
        SavableSingleton<SaveData>.Instance.Save();
    }

    /// <summary>
    /// Only disables the button; nothing here turns it back on.
    /// </summary>
    public void CheckButton()
    {
        if (selfStatus.cost > SavableSingleton<SaveData>.Instance.moneyData.blueCrystal)
        {
            buyButton.interactable = false;
        }
    }
}
