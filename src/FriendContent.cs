/*
 * One row of the friend panel, backed by SaveData.friendDataList at indexNumber. Init draws an
 * acquired friend's price, plus count, hp bar and portrait, and shows whether it is dead, summoned
 * or idle; BeforeGetInit shows a locked row instead. kyokaButton spends blue crystals and redraws
 * the row. The summon button swaps which row Friend.s_friend is built from, with
 * FriendPanel.openContntNumber recording the summoned row and each row's friendStatus.nowHp
 * keeping hp between swaps.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendContent : MonoBehaviour
{
    public GameObject newImage;
    public Image characterImage;

    [HideInInspector]
    public int indexNumber;

    public Text plusAmountText;
    public Text rareText;

    public Button kyokaButton;
    public Text valueText;

    public GameObject usingBG;
    public GameObject usingText;

    /// <summary>
    /// Divisor in the price formula (int)(value + plusAmount / valueRate). For example, value 10,
    /// plusAmount 25 and valueRate 10 give 12.5, which is shown and charged as 12.
    /// </summary>
    public float valueRate = 10f;

    public Transform bar;

    public Text charaNameText;

    public string imageName;
    public int value;

    public FriendStatus friendStatus;

    public Button callButton;

    public GameObject beforeGetPanel;

    [HideInInspector]
    public bool isDeath;
    [HideInInspector]
    public int beforeHp;

    public void BeforeGetInit()
    {

        beforeGetPanel.SetActive(true);

        newImage.SetActive(false);

        callButton.interactable = false;

        kyokaButton.gameObject.SetActive(false);

        plusAmountText.text = string.Empty;

        // A rareText of three or more characters turns its Animator on.
        if(rareText.text.Length >= 3)
        {
            rareText.GetComponent<Animator>().enabled = true;
        }
        else
        {
            rareText.GetComponent<Animator>().enabled = false;
        }
    }



    public void Init(int indexNum)
    {
        beforeGetPanel.SetActive(false);

        kyokaButton.gameObject.SetActive(true);

        callButton.interactable = true;

        indexNumber = indexNum;

        // This check uses friendStatus.plusAmount before FriendStatusInit refreshes it.
        // CheckKyokaButton at the end recomputes the price and sets the button either way.
        if((int)(value + friendStatus.plusAmount/valueRate) > SavableSingleton<SaveData>.Instance.moneyData.blueCrystal)
        {
            kyokaButton.interactable = false;
        }

        if(SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].firstBoolInt == 0)
        {
            newImage.SetActive(true);
        }
        else
        {
            newImage.SetActive(false);
        }

        friendStatus.FriendStatusInit(indexNumber);

        valueText.text = "x" + (int)(value + (friendStatus.plusAmount/valueRate));

        if (friendStatus.plusAmount == 0)
        {
            plusAmountText.text = string.Empty;
        }
        else
        {
            plusAmountText.text = "+" + SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].plusAmount;
        }

        if (rareText.text.Length >= 3)
        {
            rareText.GetComponent<Animator>().enabled = true;
        }
        else
        {
            rareText.GetComponent<Animator>().enabled = false;
        }

        // A nowHp of -1 marks a friend with no recorded hp, as set by Reset, and shows a full bar.
        if (friendStatus.nowHp != -1)
        {
            bar.localScale = new Vector3((float)friendStatus.nowHp / friendStatus.maxHp, 1f, 1f);
        }
        else
        {
            bar.localScale = new Vector3(1f, 1f, 1f);
        }

        // An empty imageName falls back to portrait 000 under Resources/NPC.
        if (imageName == string.Empty)
        {
            imageName = "000";
        }

        characterImage.sprite =  Resources.Load<Sprite>("NPC/" + imageName);

        gameObject.SetActive(true);

        // A dead friend cannot be summoned. Its portrait is turned 90 degrees, and the in-use
        // background shows without the in-use text.
        if (isDeath)
        {
            callButton.interactable = false;

            characterImage.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);

            usingBG.SetActive(true);

            usingText.SetActive(false);

            

        }
        else if (FriendPanel.openContntNumber == indexNumber)
        {
            usingBG.SetActive(true);

            usingText.SetActive(true);
        }
        else
        {
            usingBG.SetActive(false);
        }

        CheckKyokaButton();
    }

    public void Reset()
    {
        isDeath = false;
        characterImage.transform.localRotation = Quaternion.Euler(0f, 0f,0f);
        callButton.interactable = true;

        friendStatus.nowHp = -1;
    }

    public void PressKyokaButton()
    {
        SoundManager.Instance.PlaySE(2);

        // The saved count goes up first, but the price is computed from friendStatus.plusAmount,
        // which Init refreshes only afterwards. So the player pays the price that was shown before
        // the press.
        SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].plusAmount += 1;

        SavableSingleton<SaveData>.Instance.moneyData.blueCrystal -= (int)(value + friendStatus.plusAmount/valueRate);

        SavableSingleton<SaveData>.Instance.Save();
        Header.s_header.SetMoneyText();

        Init(indexNumber);

        valueText.text = "x" + (int)(value + (friendStatus.plusAmount/valueRate) );
        // Spending crystals can make other rows unaffordable, so every row rechecks its button.
        FriendPanel.s_FriendPanel.CheckAllKyokaButton();

        

    }

    public void CheckKyokaButton()
    {
        if ((int)(value + friendStatus.plusAmount/valueRate) > SavableSingleton<SaveData>.Instance.moneyData.blueCrystal)
        {
            kyokaButton.interactable = false;
        }
        else
        {
            kyokaButton.interactable = true;
        }
    }

    public void PressSammonButton()
    {
        // Pressing another row swaps friends. The outgoing friend's live hp is written back to its
        // own row before Friend.s_friend is re-initialized with this row's status.
        if (FriendPanel.openContntNumber != indexNumber)
        {
            if (FriendPanel.openContntNumber != -1)
            {
                CommonCanvas.s_commonCanvas.friendPanel.contentList[FriendPanel.openContntNumber].friendStatus.nowHp = Friend.s_friend.friendStatus.nowHp;
            }
            
            
            SoundManager.Instance.PlaySE(16);

            FriendPanel.openContntNumber = indexNumber;

            // The first summon clears the new marker and saves that change.
            if(SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].firstBoolInt == 0)
            {
                SavableSingleton<SaveData>.Instance.friendDataList[indexNumber].firstBoolInt = 1;
                SavableSingleton<SaveData>.Instance.Save();
            }

            CommonCanvas.s_commonCanvas.friendPanel.Init();
            Friend.s_friend.Init(friendStatus, imageName);

        }
        else
        {
            SoundManager.Instance.PlaySE(17);

            // Pressing the summoned row again dismisses the friend, stores its hp in this row and
            // sets openContntNumber to -1, meaning no friend is summoned.
            Friend.s_friend.gameObject.SetActive(false);

            Friend.s_friend.RemoveHit();

            friendStatus.nowHp = Friend.s_friend.friendStatus.nowHp;

            usingBG.SetActive(false);

            FriendPanel.openContntNumber = -1;
        }
    }
}
