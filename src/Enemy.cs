/*
 * Drives one spawn point's enemy. It picks a template from GameMaster's static lists, copies its
 * sprite and stats, and places it with random jitter around the position captured in Start. While
 * a hero or friend overlaps its trigger, Update fills an attack timer and calls DamageCalc on
 * Hero.s_hero or Friend.s_friend each time the timer passes status.speed. Death pays exp and gold,
 * hides the body and collider, and schedules ReCreate unless reCreateTime is negative or the
 * status is a boss. A negative reCreateTime instead makes Start keep the inspector status through
 * KoteiInit.
 */
using UnityEngine;
using System.Collections;
using System;

public class Enemy : MonoBehaviour
{
    public EnemyStatus status;

    public Transform hpBar;
    private Transform atkBar;

    public SpriteRenderer zokuseiImage;

    public float addCreateRandomPosX;

    public float addCreateRandomPosY;

    public bool isStrongEnemyBool;

    public int dropNum;

    [HideInInspector]
    public bool isHitedHero;

    [HideInInspector]
    public long maxHp;

    public GameObject childImage;

    protected GameObject childBar;
    protected GameObject childAtkBar;

    /// <summary>
    /// Seconds before a respawn, stretched in Death by a random factor of 1 to 1.5, and a negative
    /// value means no respawn. ReCreate overwrites this field with the chosen template's value
    /// through OtherStatusInit, so the template also decides later respawns.
    /// </summary>
    public float reCreateTime = 5.0f;
    public float dropRate = 0.1f;

    private float atkWaitTime;

    protected Vector3 defaultPos;

    private Animator anim;

    protected int nowRate;


    /// <summary>
    /// Percent chance of the rare enemy: ReCreate rolls 0 to 99, and a roll of 0 to 4 picks
    /// s_rareEnemy.
    /// </summary>
    protected static int RARE_ENMEY_RATE = 5;

    [HideInInspector]
    public bool isHitedFriend;

    /// <summary>
    /// Must run after status is set, because the attribute sprite is indexed by status.zokuseiNum.
    /// The other three fields come from the template, so respawn timing and drops follow the chosen
    /// enemy.
    /// </summary>
    public void OtherStatusInit(Enemy getEnemy){
        zokuseiImage.sprite = CommonCanvas.s_commonCanvas.zokuseiImageList[status.zokuseiNum];

        reCreateTime = getEnemy.reCreateTime;
        dropNum = getEnemy.dropNum;
        dropRate = getEnemy.dropRate;
    }

    // Use this for initialization
    private void Awake()
    {
        maxHp = status.hp;

        childImage = transform.FindChild("EnemyImage").gameObject;
        childBar = transform.FindChild("HpBarBG").gameObject;
        childAtkBar = transform.FindChild("AtkBarBG").gameObject;
        atkBar = transform.FindChild("AtkBarBG/AtkBar").transform;

        
        anim = GetComponent<Animator>();
        // Kept off until SetAnimStart turns it on after a random 0.1 to 1 second delay, so enemies
        // spawned together do not start animating in step.
        anim.enabled = false;

        // FindObjectOfType returns null when the scene has no GameMaster, so reading its field
        // throws and the rate falls back to 1.
        try
        {
            nowRate = FindObjectOfType<GameMaster>().eventStrongRate;
        }
        catch (NullReferenceException)
        {
            nowRate = 1;
        }
    }


    private void Start()
    {
        

        defaultPos = transform.position;

        StartCoroutine("SetAnimStart");

        if (reCreateTime < 0.0f)
        {
            OtherStatusInit(this);

            KoteiInit();
        }
        else
        {
            ReCreate();
        }
        
    }

    IEnumerator SetAnimStart(){
        float t = UnityEngine.Random.Range(0.1f,1.0f);
        yield return new WaitForSeconds(t);
        anim.enabled = true;
    }




    // Update is called once per frame
    void Update()
    {
        if (isHitedHero)
        {
            if (!CommonCanvas.isSomeThingPanelOpen)
            {
                atkWaitTime += Time.deltaTime;
            }

            // With speed 2, for example, a hit lands each time the timer passes 2 seconds, and the
            // bar grows from 0 to 1 in between.
            if (atkWaitTime > status.speed)
            {
                atkWaitTime = 0f;

                Hero.s_hero.DamageCalc(this);
            }

            atkBar.localScale = new Vector3(atkWaitTime / status.speed, 1f, 1f);
        }
        else if(!isHitedHero && isHitedFriend)
        {
            if (!CommonCanvas.isSomeThingPanelOpen)
            {
                atkWaitTime += Time.deltaTime;
            }

            if (atkWaitTime > status.speed)
            {
                atkWaitTime = 0f;

                Friend.s_friend.DamageCalc(this);
            }

            atkBar.localScale = new Vector3(atkWaitTime / status.speed, 1f, 1f);
        }
       

        
       
    }

    void OnTriggerEnter2D(Collider2D col)
    {

        if (col.tag == "Hero")
        {
            isHitedHero = true;

            Hero.s_hero.SameTriggerEnter(this.gameObject);

            
        }
        else if (col.tag == "Friend")
        {
            isHitedFriend = true;
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {

        if (col.tag == "Hero")
        {
            isHitedHero = false;

            Hero.s_hero.hitEnemyList.Remove(this);

            
        }
        else if (col.tag == "Friend")
        {
            isHitedFriend = false;
        }
    }

    public virtual void Death(){

        // dropRate is compared against a roll from 0 to 100, so it acts as a percent: 0.1 gives
        // about a one in a thousand chance.
        float chanceFloat = UnityEngine.Random.Range(0.0f, 100.0f);

        if(chanceFloat < dropRate){

            // An IndexOutOfRangeException from a dropNum outside blueMetalList is swallowed, so
            // that kill just drops nothing.
            try
            {

                GameObject g = Instantiate(CommonCanvas.s_commonCanvas.blueMetalList[dropNum]);
                g.transform.position = this.transform.position;

            }
            catch (IndexOutOfRangeException)
            {
            }
        }

        Hero.s_hero.AddHeroExp(status.exp);

        SavableSingleton<SaveData>.Instance.moneyData.gold += (status.coin);

        SavableSingleton<SaveData>.Instance.moneyData.gold =  Math.Min(SavableSingleton<SaveData>.Instance.moneyData.gold, 999999999);

        Header.s_header.SetMoneyText();

        CalcHpBar();
        
        EffectCanvas.s_effectCanvas.hitEffect.transform.position = transform.position ;
        EffectCanvas.s_effectCanvas.hitEffect.SetActive(true);
        

        GetComponent<Collider2D>().enabled = false;

        // The hit flags and the timer are cleared here, so Update stops attacking while the body
        // is hidden.
        isHitedHero = false;
        isHitedFriend = false;

        childBar.SetActive(false);
        childAtkBar.SetActive(false);
        childImage.SetActive(false);

        atkWaitTime = 0f;

        // Bosses and fixed enemies stay dead. With reCreateTime 5, for example, the respawn comes
        // after 5 to 7.5 seconds.
        if (reCreateTime >= 0.0f && !status.bossBool)
        {
            Invoke("ReCreate", reCreateTime * UnityEngine.Random.Range(1.0f, 1.5f));
        }

    }

    

    /// <summary>
    /// Revives a fixed enemy in place, with no template roll and no jitter. hp and maxHp reset to
    /// defaultHp, and when CommonCanvas.isUraBool is set the status is first re-initialized from
    /// itself.
    /// </summary>
    public void KoteiInit()
    {
        if (CommonCanvas.isUraBool)
        {
            status.Init(status);
        }

        status.hp = status.defaultHp;

        maxHp = status.hp;

        CalcHpBar();

        GetComponent<Collider2D>().enabled = true;

        childBar.SetActive(true);
        childAtkBar.SetActive(true);
        childImage.SetActive(true);

    }



    public virtual void ReCreate()
    {

        int randamInt = UnityEngine.Random.Range(0, 100);

        status = new EnemyStatus();

        Enemy enemy;

        if (randamInt < RARE_ENMEY_RATE)
        {
            enemy = GameMaster.s_rareEnemy.GetComponent<Enemy>();
            
        }
        else if (isStrongEnemyBool && GameMaster.s_randamEnemyList2.Length != 0)
        {
            int randam2Int = UnityEngine.Random.Range(0, GameMaster.s_randamEnemyList2.Length);
            enemy = GameMaster.s_randamEnemyList2[randam2Int].GetComponent<Enemy>();
        }
        else
        {
            int randamInt1 = UnityEngine.Random.Range(0, GameMaster.s_randamEnemyList1.Length);
            enemy = GameMaster.s_randamEnemyList1[randamInt1].GetComponent<Enemy>();
        }

       

        childImage.GetComponent<SpriteRenderer>().sprite = enemy.childImage.GetComponent<SpriteRenderer>().sprite;

        
        status.Init(enemy.status);

        maxHp = status.defaultHp;
        
        OtherStatusInit(enemy);

        CalcHpBar();

        atkWaitTime = 0;
        atkBar.localScale = new Vector3(atkWaitTime / status.speed, 1f, 1f);


        GetComponent<Collider2D>().enabled = true;

        childBar.SetActive(true);
        childAtkBar.SetActive(true);
        childImage.SetActive(true);
        

        transform.position = new Vector3(defaultPos.x + UnityEngine.Random.Range(-addCreateRandomPosX, addCreateRandomPosX),
            defaultPos.y + UnityEngine.Random.Range(-addCreateRandomPosY, addCreateRandomPosY),
                                         defaultPos.z);

        EffectCanvas.ShowEnemyCreate(transform.position);


    }

    public void DamageEffect()
    {

        // iTween adds an iTween component while a tween runs, so a new red flash starts only after
        // the previous one ends. The hp bar still updates on every hit.
        if (!childImage.GetComponent<iTween>())
        {

            iTween.ColorFrom(childImage, iTween.Hash("color", new Color(255f, 0f, 0f),
                "time", .5f, "delay", .01f));

        }

        CalcHpBar();

        
    }

    public void CalcHpBar()
    {

        if (status.hp <= 0L)
        {
           
            
            hpBar.localScale = new Vector3(0f, 1f, 1f);
        }
        else if(status.hp >= maxHp){
            
            hpBar.localScale = new Vector3(1f, 1f, 1f);
            
        }
        else{
            
            // The cast to float comes before the division, because long integer division would
            // give 0 for any hp below maxHp. For example, hp 250 of maxHp 1000 gives 0.25.
            hpBar.localScale = new Vector3((float)status.hp / maxHp, 1f, 1f);
        }

    }


}
