/*
 * Persistent panel that lists every FriendContent row. Only the first instance survives, and it is
 * reached through s_FriendPanel.
 */
using UnityEngine;

public class FriendPanel : MonoBehaviour
{
    public Transform contentBG;

    public FriendContent[] contentList;

    /// <summary>
    /// Index of the summoned row, or -1 when no friend is out. Rows compare themselves against it
    /// in Init and when summoning.
    /// </summary>
    public static int openContntNumber = -1;

    public static FriendPanel s_FriendPanel;

    private void Awake()
    {
        if (s_FriendPanel != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);//シーンを超えて存在
            s_FriendPanel = this;
        }
    }

    public void ResetAllFriend()
    {
      
        openContntNumber = -1;

        for (int i = 0; i < contentList.Length; i++)
        {
            contentList[i].Reset();
            contentList[i].Init(i);


        }

    }



    public void Init()
    {

        for (int i = 0; i < contentList.Length; i++)
        {
            // A getBoolInt of zero shows the row as locked. Rows line up with friendDataList by
            // index.
            if (SavableSingleton<SaveData>.Instance.friendDataList[i].getBoolInt != 0)
            {
                contentList[i].Init(i);
            }
            else
            {
                contentList[i].BeforeGetInit();
            }

        }

        gameObject.SetActive(true);

        // Opening the panel stops the hero through MoveStopOnly, and SelfClose resumes it with
        // WaitHero.
        Hero.s_hero.touchPoint.MoveStopOnly();

    }

    public void CheckAllKyokaButton()
    {

        for (int i = 0; i < contentList.Length; i++)
        {
            contentList[i].CheckKyokaButton();
        }
    }

    public void SelfClose()
    {
        SoundManager.Instance.PlaySE(1);

        Hero.s_hero.touchPoint.WaitHero();

        gameObject.SetActive(false);

    }
}
