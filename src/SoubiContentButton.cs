/*
 * Shows one entry in the equipment list. SetContent fills the row from a SoubiStatus and remembers
 * its index. The row's color shows its state: grey when it can be chosen, black when the hero's
 * level is too low, and orange when it is equipped. PressSelf marks the row as equipped and passes
 * it to SoubiPanel, which resets the row that was equipped before.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoubiContentButton : MonoBehaviour
{
    public Image soubiImage;
    public Text soubiName;
    public Text plusAmountText;
    public Image zokuseiImage;

    public Text hpText;
    public Text atkText;
    public Text defText;
    public Text spText;
    public Text luckText;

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

        // A plus level of 0 shows no label.
        if (st.plusAmount != 0)
        {
            plusAmountText.text = "+" + st.plusAmount;
        }
        else
        {
            plusAmountText.text = string.Empty;
        }

        zokuseiImage.sprite = CommonCanvas.s_commonCanvas.zokuseiImageList[st.zokuseiNum];
        hpText.text = st.hp + string.Empty;
        atkText.text = st.atk + string.Empty;
        defText.text = st.def + string.Empty;
        spText.text = st.speed + string.Empty;
        luckText.text = st.luck + string.Empty;

        // Every row is first reset to grey, then blacked out and disabled if limitLevel exceeds
        // the hero's level.
        GetComponent<Image>().color = new Color32(0x9b, 0x9b, 0x9b, 0xff);
        if (st.limitLevel > Hero.s_hero.status.level)
        {
            GetComponent<Button>().interactable = false;
            GetComponent<Image>().color = new Color32(0x0, 0x0, 0x0, 0xff);
        }

    }
    public void UsingSoubi()
    {
        GetComponent<Image>().color = new Color32(0xCC, 0x33, 0x00, 0xff);
        // The equipped row is disabled so it cannot be chosen again while it is in use.
        GetComponent<Button>().interactable = false;
    }
    public void ResetSoubi()
    {
        Debug.Log("装着中でなくす");
        GetComponent<Image>().color = new Color32(0x9b, 0x9b, 0x9b, 0xff);
        GetComponent<Button>().interactable = true;
    }

    public void PressSelf()
    {
        UsingSoubi();
        // Passes the row's own object and its index into the full list; the first SoubiPanel found
        // in the scene handles it.
        FindObjectOfType<SoubiPanel>().PressContentButton(this.gameObject, listIndex);
    }
}
