/*
 * One inventory row. ContentInit binds an ItemScript to its save slot index and shows its image,
 * name, description and count. PressUse applies the item and spends one.
 */
using UnityEngine;
using UnityEngine.UI;


public class ItemContent : MonoBehaviour
{

    public Image itemImage;
    public Text itemName;
    public Text itemdisc;
    public Text itemAmountText;

    public Button itemButton;

    ItemScript selfItemScript;

    int selfIndex;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ContentInit(ItemScript itemScript, int index)
    {
        selfItemScript = itemScript;

        selfIndex = index;

        itemImage.sprite = itemScript.itemStatus.itemImage;
        itemName.text = itemScript.itemStatus.itemName;
        itemdisc.text = itemScript.itemStatus.itemDisc;
        itemAmountText.text = "X " + SavableSingleton<SaveData>.Instance.itemSaveDataList[index].haveAmount;

    }

    public void PressUse()
    {

        // The item is applied before its count drops, and the save is written after both steps.
        selfItemScript.UseItem();


        SavableSingleton<SaveData>.Instance.itemSaveDataList[selfIndex].haveAmount--;

        // At zero the row disables its button and hides itself. Otherwise it shows the new count,
        // so X 3 becomes X 2.
        if (SavableSingleton<SaveData>.Instance.itemSaveDataList[selfIndex].haveAmount <= 0)
        {
            itemButton.interactable = false;



            this.gameObject.SetActive(false);

        }
        else
        {
            itemAmountText.text = "X " + SavableSingleton<SaveData>.Instance.itemSaveDataList[selfIndex].haveAmount;
        }


        SavableSingleton<SaveData>.Instance.Save();


    }

}
