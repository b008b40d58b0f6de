/*
 * Runs the equipment selection panel. Init, given 0 for weapons or anything else for armor, builds
 * one SoubiContentButton under contentBG for each owned item (getBoolInt 1). It marks the
 * currently equipped item, sizes the content area and shows the panel. PressContentButton stores
 * the new index in the hero save data and swaps which row counts as equipped. SelfClose destroys
 * the rows, recomputes the hero's stats, HP bar and status panel, and hides the panel, so each
 * Init expects the rows from the previous one to be gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoubiPanel : MonoBehaviour
{
    public GameObject soubiContentButtonPrefab;
    public Transform contentBG;
    public Text title;
    [HideInInspector]
    public int soubiContentNum;//0武器 1防具

    /// <summary>
    /// The row currently shown as equipped; PressContentButton resets it before it is replaced.
    /// </summary>
    private GameObject beforeSoubi;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Init(int soubiNum)
    {
        soubiContentNum = soubiNum;

        SoubiStatus[] motoSoubiList ;
        SoubiSaveData[] motoSouchakuDataList;
        // -1 matches no index, so no row is marked equipped unless save data names one.
        int nowSoubiNum = -1;

        if (soubiNum == 0)
        {
            motoSoubiList = Soubi.s_soubi.bukiList;
            motoSouchakuDataList = SavableSingleton<SaveData>.Instance.bukiSaveDataList;
            nowSoubiNum = SavableSingleton<SaveData>.Instance.heroSaveData.buki_number;
            title.text = "武器";
        }
        else
        {
            motoSoubiList = Soubi.s_soubi.bouguList;
            motoSouchakuDataList = SavableSingleton<SaveData>.Instance.bouguSaveDataList;
            nowSoubiNum = SavableSingleton<SaveData>.Instance.heroSaveData.bougu_number;
            title.text = "防具";
        }

        int soubiCount = 0;
        for (int i = 0; i < motoSoubiList.Length; i++)
        {
            if (motoSouchakuDataList[i].getBoolInt == 1)
            {
                soubiCount ++;
                GameObject g = Instantiate(soubiContentButtonPrefab);
                g.transform.SetParent(contentBG);
                g.transform.localPosition = new Vector3(0, 0);
                g.transform.localScale = new Vector3(1, 1, 1);
                SoubiContentButton scb = g.GetComponent<SoubiContentButton>();
                // i is the position in the full list, not among owned items, so it lines up with
                // buki_number and bougu_number.
                scb.SetContent(motoSoubiList[i], i);
                if(nowSoubiNum == i)
                {
                    beforeSoubi = g;
                    scb.UsingSoubi();
                }
            }
        }

        Vector2 vec2 = contentBG.GetComponent<RectTransform>().sizeDelta;
        // Three rows or fewer keep a minimum height of 750. Example: 5 rows give 220 * 5 + 20 =
        // 1120.
        if (soubiCount <= 3)
        {
            contentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(vec2.x, 750);
        }
        else
        {
            contentBG.GetComponent<RectTransform>().sizeDelta = new Vector2(vec2.x, (220 * soubiCount + 20));
        }

        this.gameObject.SetActive(true);

    }

    /// <summary>
    /// before is the row just pressed, which has already marked itself equipped; the old row is
    /// reset first and then replaced.
    /// </summary>
    public void PressContentButton(GameObject before, int index)
    {
        SoundManager.Instance.PlaySE(3);
        beforeSoubi.GetComponent<SoubiContentButton>().ResetSoubi();
        if (soubiContentNum == 0)
        {
            SavableSingleton<SaveData>.Instance.heroSaveData.buki_number = index;
        }
        else
        {
            SavableSingleton<SaveData>.Instance.heroSaveData.bougu_number = index;
        }
        beforeSoubi = before;
        SavableSingleton<SaveData>.Instance.Save();
    }

    public void SelfClose()
    {
        SoundManager.Instance.PlaySE(1);
        foreach (Transform t in contentBG.transform)
        {
            Destroy(t.gameObject);
        }
        // Stats are recomputed on close, so a change of equipment affects the hero only once the
        // panel is shut.
        Hero.s_hero.status.HeroStatusInit();
        Hero.s_hero.CalcHpBar();
        FindObjectOfType<StatusPanel>().Init();

        this.gameObject.SetActive(false);
    }
}
