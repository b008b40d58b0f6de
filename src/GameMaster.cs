/*
 * Per-scene setup. Awake copies the inspector enemy lists and the rare enemy into statics that
 * Enemy.ReCreate reads, then starts the stage music. Start places the hero at the start point for
 * s_floorInt, shows the stage logo, increments and saves koukokuAmount, and stops the hero. The
 * save is also written whenever the application is paused.
 */
using UnityEngine;
using System;


public class GameMaster : MonoBehaviour
{
    public int bgmNumber;

    public string stageName;

    public Transform[] startPointList;

    public static int s_floorInt;


    public GameObject[] randamEnemyList1;
    public static GameObject[] s_randamEnemyList1;


    public GameObject[] randamEnemyList2;
    public static GameObject[] s_randamEnemyList2;

    public GameObject rareEnemy;
    public static GameObject s_rareEnemy;

    public int eventStrongRate = 1;



    private void Awake()
    {


        // Unity runs the Awake of scene objects before their Start, so enemies that roll a
        // template in Start find these lists filled.
        s_randamEnemyList1 = randamEnemyList1;
        s_randamEnemyList2 = randamEnemyList2;
        s_rareEnemy = rareEnemy;

        SoundManager.Instance.PlayBGM(bgmNumber);
    }


    // Use this for initialization
    private void Start()
    {
        

        Init();
    }

    public static void ResetEnemyObject()
    {

        s_randamEnemyList1 = null;
        s_randamEnemyList2 = null;
        s_rareEnemy = null;

    }

    public void Init()
    {
        if (CommonCanvas.isUraBool)
        {
            CommonCanvas.s_commonCanvas.uraEffectPanel.gameObject.SetActive(true);
        }
        else
        {
            CommonCanvas.s_commonCanvas.uraEffectPanel.gameObject.SetActive(false);
        }

        CommonCanvas.s_commonCanvas.ShowStageLogo(stageName);

        SavableSingleton<SaveData>.Instance.koukokuAmount++;

        SavableSingleton<SaveData>.Instance.Save();

        Hero.s_hero.SetNoneEnemy();
        
        try{
            // A floor number with no matching start point falls back to the first start point.
            Hero.s_hero.transform.position = startPointList[s_floorInt].position;

        }catch (IndexOutOfRangeException){
            Hero.s_hero.transform.position = startPointList[0].position;

        }

            
        // Moves an existing friend along with the hero.
        if(Friend.s_friend != null)
        {
            Friend.s_friend.transform.position = Hero.s_hero.transform.position;
        }

        Hero.s_hero.touchPoint.MoveStop();


    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SavableSingleton<SaveData>.Instance.Save();
        }
    }
}
