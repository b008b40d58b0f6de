/*
 * Adds one-time boss dialogue to an Enemy on the same object. The first hero contact stops the
 * hero and shows bossString. The first frame with hp at or below zero shakes the screen, shows
 * bossEndString and plays a sound.
 */
using UnityEngine;


public class EventBoss : MonoBehaviour
{
    public int eventBossNumber;

    [Multiline]
    public string[] bossString;

    [Multiline]
    public string[] bossEndString;

    private bool isTalked;

    private bool isDeathTalked;

    private EnemyStatus selfStatus;

    // Use this for initialization
    private void Awake()
    {
        selfStatus = GetComponent<Enemy>().status;
    }

    // Use this for initialization
    void Start()
    {

        // selfStatus is the same reference the Enemy held at Awake. BossInit is applied to it, and
        // the Enemy's maxHp is then set so the hp bar scales to the boss's hp.
        selfStatus.BossInit();
        GetComponent<Enemy>().maxHp = selfStatus.hp;
           

    }

    // Update is called once per frame
    void Update()
    {
        if (selfStatus.hp <= 0 && !isDeathTalked)
        {
            isDeathTalked = true;

            CommonCanvas.ShakeDisplay();
          
            CommonCanvas.s_commonCanvas.textBox.GetText(bossEndString);

            SoundManager.Instance.PlaySE(9);

           
            // A saved flag for each boss number means the red crystal drop and the save happen
            // only on the first defeat of boss eventBossNumber.
            if (SavableSingleton<SaveData>.Instance.eventBossCrystalBoolIntList[eventBossNumber] == 0)
            {
                SavableSingleton<SaveData>.Instance.eventBossCrystalBoolIntList[eventBossNumber] = 1;

                GameObject g = Instantiate(CommonCanvas.s_commonCanvas.redCrystal);

                g.transform.position = transform.position;

                SavableSingleton<SaveData>.Instance.Save();
            }
           

        }

    }



    public void BossTalk()
    {
        CommonCanvas.ShakeDisplay();

        Hero.s_hero.touchPoint.MoveStopOnly();
        CommonCanvas.s_commonCanvas.textBox.GetText(bossString);
        SoundManager.Instance.PlaySE(13);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Hero" && !isTalked)
        {
            isTalked = true;

            BossTalk();

        }
    }
}
