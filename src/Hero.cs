/*
 * A persistent singleton player. Enemies it touches queue in hitEnemyList. While no panel is open,
 * FixedUpdate fills an attack timer and strikes the first queued enemy each time the timer passes
 * status.speed. Outgoing damage chains AtkCalc, ZokuseiAtkCalc and CriCalc, and incoming damage
 * runs through DamageCalc. CalcHeroLevel turns SaveData's total experience into a level, spare
 * points and the next threshold, which CalcExpBar and CalcHpBar draw.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class Hero : MonoBehaviour {

	public static Hero s_hero;

	public HeroStatus status;

	public Text heroLevelText;
	public Transform heroExpBar;
	public Transform heroHpBar;
	public Text heroHpText;
	public Transform heroAtkBar;

	long nextExp = 10;
	long nextTotalExp;
	/// <summary>
	/// Each level step costs 13% more than the last, truncated, so steps run 10, 11, 12, 13.
	/// </summary>
	const float EXP_RATE = 1.13f;

	[HideInInspector]
	public long nextLevelAmount;

	const float FURI_ZOKUSEI_RATE = 0.8f;
	const float YURI_ZOKUSEI_RATE = 1.2f;

	float atkWaitTime;

	GameObject childImage;

	Animator imageAnim;

	[HideInInspector]
	public List<Enemy> hitEnemyList;

	[HideInInspector]
	public TouchPoint touchPoint;

	void Awake(){
		// A duplicate created by a later scene load destroys itself, so s_hero keeps pointing at
		// the first instance.
		if (s_hero != null) {
			Destroy (this.gameObject);
			return;
		}

		DontDestroyOnLoad (this.gameObject);

		s_hero = this;

		childImage = transform.FindChild ("HeroImage").gameObject;

		touchPoint = GetComponent<TouchPoint> ();

		imageAnim = childImage.GetComponent<Animator> ();

		touchPoint.Init ();

		hitEnemyList = new List<Enemy> ();
	}

	public void Reset(){
		SaveData.Instance.Reset ();
		// 終了時の保存が新しいデータを書き、次の起動はプロローグから
		Application.Quit ();
	}

	// Use this for initialization
	void Start () {

		status.HeroStatusInit ();

		status.nowHp = status.maxHp;

		CalcHpBar ();

		CalcHeroLevel ();
		CalcExpBar ();
	}

	void Update(){

		float clamp = Mathf.Min (atkWaitTime / status.speed,1.0f);
		heroAtkBar.localScale = new Vector3 (clamp,1,1);
	}
	
	void FixedUpdate () {

		// An empty queue resets the timer, but an open panel with enemies still queued only pauses
		// it.
		if (CommonCanvas.isSomeThingPanelOpen == false && hitEnemyList.Count != 0) {
			atkWaitTime += Time.deltaTime;

			// status.speed is the wait in seconds between attacks.
			if (atkWaitTime > status.speed) {
				atkWaitTime = 0;
				// An enemy that is already dead when the timer fires is dropped from the queue
				// without an attack.
				if (hitEnemyList [0].status.hp > 0) {
					imageAnim.SetTrigger ("Hit");
					AttackCalc (hitEnemyList [0]);
				} else {
					hitEnemyList.RemoveAt (0);
				}
			}
		} else {
			if (hitEnemyList.Count == 0) {
				atkWaitTime = 0;
			}
		}
	}


	public void SameTriggerEnter(GameObject g){
		int sameCheck = 0;

		for (int i = 0 ; i < hitEnemyList.Count ; i++) {
			if (hitEnemyList [i] == g.GetComponent<Enemy> ()) {
				sameCheck++;
			}
		}

		if (sameCheck == 0) {
			touchPoint.MoveStopOnly ();
			hitEnemyList.Add (g.GetComponent<Enemy> ());
		}
	}

	public void SameTriggerExit(GameObject g){
		for (int i = 0 ; i < hitEnemyList.Count ; i++) {
			if (hitEnemyList [i] == g.GetComponent<Enemy> ()) {
				hitEnemyList.Remove (g.GetComponent<Enemy> ());

				AtkStop ();
			}
		}
	}

	public void SetNoneEnemy(){
		hitEnemyList.Clear ();
	}

	public void HeelMax(){
		status.nowHp = status.maxHp;

		CalcHpBar ();
	}

	public void Heel(int amount){
		status.nowHp += amount;

		CalcHpBar ();
	}

	public long AtkCalc(Enemy e){
		//回避計算
		int luckDiff = e.status.luck - status.luck;
		// Only an enemy with more luck can dodge, with a chance of luckDiff percent: a lead of 25
		// dodges when the 0..99 roll is below 25. A return of -1 tells AttackCalc that the attack
		// missed.
		if (luckDiff > 0) {
			int missPer = UnityEngine.Random.Range (0, 100);
			if (missPer < luckDiff) {
				return -1;//回避判定
			}
		}
		//ステータス計算
		float quotient = Mathf.Min (status.atk / (float)(e.status.def + 1), 1.0f);
		// quotient caps at 1 once atk exceeds def, and soutaiLast adds one for each 18 points of
		// atk over def. Example with atk 100 and def 28: 1 * 72/18 = 4, so about 400 before the
		// ±10% roll.
		float soutaiLast = Mathf.Max (1, (status.atk - e.status.def) / 18f);		
		long atk = (long)(status.atk  * quotient * soutaiLast * UnityEngine.Random.Range (0.9f, 1.1f)); 
		return atk;
	}

	/// <summary>
	/// The pairs (1,3), (2,1) and (3,2) give 1.2, and their reverses give 0.8. Equal values, 0 on
	/// either side, or any other number give 1.0.
	/// </summary>
	public float ZokuseiAtkCalc(int atkZokusei,int defZokusei){

		float zokuseiRate = 1.0f;
		if (atkZokusei == 0 || defZokusei == 0) {
		} else if (atkZokusei == 1) {
			if (defZokusei == 2) {
				zokuseiRate = FURI_ZOKUSEI_RATE;
			} else if (defZokusei == 3) {
				zokuseiRate = YURI_ZOKUSEI_RATE;
			}
		} else if (atkZokusei == 2) {
			if (defZokusei == 1) {
				zokuseiRate = YURI_ZOKUSEI_RATE;
			} else if (defZokusei == 3) {
				zokuseiRate = FURI_ZOKUSEI_RATE;
			}
		} else if (atkZokusei == 3) {
			if (defZokusei == 1) {
				zokuseiRate = FURI_ZOKUSEI_RATE;
			} else if (defZokusei == 2) {
				zokuseiRate = YURI_ZOKUSEI_RATE;
			}
		}
		return zokuseiRate;
	}

	public bool CriCalc(Enemy e){
		// The chance is 7 + luckDiff/20 percent using integer division, so a lead of 45 gives 9%.
		// There is no critical without a luck lead.
		int luckDiff = status.luck - e.status.luck;

		int criPer = UnityEngine.Random.Range (0, 100);

		if (luckDiff > 0) {
			if (luckDiff / 20 + 7 > criPer) {
				return true;
			}
		} 
		return false;
	}

	public bool CheckDeathEnemy(Enemy enemy){
		if (enemy.status.hp <= 0) {
			hitEnemyList.Remove (enemy);
			enemy.Death ();
			AtkStop ();
			return true;
		} else {
			enemy.DamageEffect ();
			return false;
		}
	}

	public void AttackCalc(Enemy enemy){
		
		long totalAtk = AtkCalc (enemy);

		// A zero result still lands: the roll truncated to long deals 0 or 1.
		if (totalAtk == 0) {
			
			totalAtk = (long)(1 * UnityEngine.Random.Range (0.7f, 1.3f));
			enemy.status.hp -= totalAtk;
			EffectCanvas.ShowDamageText (enemy.transform.position,totalAtk + "");


		} else if (totalAtk == -1) {
			//ミス判定
			SoundManager.Instance.PlaySE (14);
			EffectCanvas.ShowDamageText (enemy.transform.position,"MISS");
			return;

		} else {
			
			SoundManager.Instance.PlaySE (5);

			//属性計算
			totalAtk = (long)(totalAtk * ZokuseiAtkCalc (status.atkZokuseiNum, enemy.status.zokuseiNum));

			if (CriCalc (enemy)) {
				// The luck term uses integer division, so a lead of 60 gives 1.5 + 2 = 3.5x, and
				// any lead under 30 stays at 1.5x.
				totalAtk = (long)(totalAtk * (1.5f + ((status.luck - enemy.status.luck) / 30)));
				EffectCanvas.ShowCriDamageText (enemy.transform.position,totalAtk + "");
			} else {
				EffectCanvas.ShowDamageText (enemy.transform.position,totalAtk + "");
			}
			enemy.status.hp -= totalAtk;
		}
		CheckDeathEnemy (enemy);
	}

	public void DamageCalc(Enemy enemy){

		//回避・致命判定
		int luckDiff = status.luck - enemy.status.luck;
		// The dodge chance is luckDiff out of 300, capped at 270, so it is at most 90%.
		if (luckDiff > 0) {
			int missPer = UnityEngine.Random.Range (0, 300);
			luckDiff = Math.Min (luckDiff, 270);	
			if (missPer < luckDiff) {
				EffectCanvas.ShowDamageText (transform.position,"MISS");
				return;
			}
		}
		//ステータス計算
		float quotient = Mathf.Min (enemy.status.atk / (float)((status.def + 1f) * (status.def + 1f)), 1.0f);
		// Defence counts squared in quotient, which reaches 1 only at atk of at least (def+1)².
		// Example with atk 50 and def 4: 1 * 46/15 ≈ 3.07, so about 153 before the roll.
		float soutaiLast = Mathf.Max (1, (enemy.status.atk - status.def) / 15f);		
		long totalAtk = (long)(enemy.status.atk * quotient * soutaiLast * UnityEngine.Random.Range (0.9f, 1.1f));

		//ダメージ計算
		totalAtk = (long)(totalAtk * ZokuseiAtkCalc (enemy.status.zokuseiNum, status.defZokuseiNum)); 
		// The int overload yields 0..99, so values 0 to 2 (3%) become a critical of (damage+1)*3:
		// 10 becomes 33.
		float criPer = UnityEngine.Random.Range (0, 100);
		if (criPer > 2) {
			status.nowHp -= totalAtk;
			EffectCanvas.ShowDamageText (transform.position,totalAtk + "");
		} else {
			totalAtk = (totalAtk + 1) * 3;
			status.nowHp -= totalAtk;
			EffectCanvas.ShowCriDamageText (transform.position,totalAtk + "");
		}

		//ダメージ演出
		if (status.nowHp <= 0) {
			// The panel flag halts attacks and movement until SetReStart clears it.
			status.nowHp = 0;
			SetNoneEnemy ();
			CommonCanvas.s_commonCanvas.heroDeathPanel.Init ();
			CommonCanvas.isSomeThingPanelOpen = true;
		}

		DamageEffect ();
	}

	public void SetReStart(){
		Header.s_header.SetMoneyText ();
		s_hero.touchPoint.MoveStop ();
		HeelMax ();
		CommonCanvas.isSomeThingPanelOpen = false;
	}

	public void DamageEffect(){
		if (!childImage.GetComponent<iTween> ()) {
			iTween.ColorFrom (childImage, iTween.Hash ("color", new Color(255,0,0),"time", .5f, "delay", .01f));
		}
		CalcHpBar ();
	}

	public void TenseiHero(){
		nextTotalExp = 0;
		nextExp = 10;
		status.level = 1;
		status.HeroStatusInit ();
		status.nowHp = status.maxHp;
		CalcHpBar ();
		CalcHeroLevel ();
		CalcExpBar ();
	}

	public void CalcHeroLevel(){
		long nowExp = SaveData.Instance.heroSaveData.totalExp;

		// A value of 0 marks an unset curve, on the first call or after TenseiHero, so it starts
		// at 10. From level 1 with 25 exp, the loop passes 10 and 21, ends at level 3, and leaves
		// 33 as the next threshold.
		if (nextTotalExp == 0) {
			nextTotalExp = nextExp;
		}

		//Level上の計算
		while (nowExp >= nextTotalExp) {
			status.level++;
			nextExp = (int)(EXP_RATE * nextExp);
			nextTotalExp += nextExp;
		}

		//振り分けポイントの計算
		int nowFuriwakePoint = 0;
		for (int i = 0; i < SaveData.Instance.heroSaveData.pointList.Length; i++) {	
			nowFuriwakePoint += SaveData.Instance.heroSaveData.pointList [i];
		}
		// Spare points are 3 per level above 1, minus the points already placed in pointList, plus
		// the two bonus pools. At level 3 with 4 placed and no bonus, 2 remain.
		SaveData.Instance.heroSaveData.furiwakePoint = status.level * 3 - 3 - nowFuriwakePoint 
			+ SaveData.Instance.heroSaveData.kakinFuriwakePoint + SaveData.Instance.heroSaveData.tenseiFuriwakePoint;


		nextLevelAmount = nextTotalExp - nowExp;
	}

	public void AddHeroExp(int addExp){
		SaveData.Instance.heroSaveData.totalExp += addExp;

		//レベルアップ
		if (SaveData.Instance.heroSaveData.totalExp >= nextTotalExp) {
			
			SoundManager.Instance.PlaySE (4);

			HeelMax ();

			EffectCanvas.s_effectCanvas.levelUpEffect.transform.position = transform.position;
			EffectCanvas.s_effectCanvas.levelUpEffect.SetActive (true);

			CalcHeroLevel ();
			CalcExpBar ();
		} else {
			CalcExpBar ();
		}
	}

	public void AddMoney(int addAmount){
		SaveData.Instance.moneyData.gold +=  addAmount * 100;
		SaveData.Instance.moneyData.redCrystal +=  addAmount;
		SaveData.Instance.Save ();
	}

	public void AddItem(int num){
		SaveData.Instance.itemSaveDataList [num].haveAmount ++;
		SaveData.Instance.Save ();
	}

	public void CalcExpBar(){
		heroLevelText.text = "Lv." + status.level;
		// The fill is the share of the current step already earned: with threshold 33, step 12 and
		// total 25, the scale is 1 - 8/12 ≈ 0.33.
		heroExpBar.localScale = new Vector3 (1f - (nextTotalExp - SaveData.Instance.heroSaveData.totalExp) / (float)(nextExp),1,1);
	}
	public void CalcHpBar(){

		// Besides drawing the bar, this clamps an overfilled nowHp back to maxHp, which Heel
		// relies on.
		if (status.nowHp <= 0) {
			heroHpBar.localScale = new Vector3 (0,1,1);
			heroHpText.text = "0" + "/" +  status.maxHp;
		} else if (status.nowHp >= status.maxHp) {
			heroHpBar.localScale = new Vector3 (1,1,1);
			heroHpText.text = status.maxHp + "/" + status.maxHp;
			status.nowHp = status.maxHp;
		} else {
			heroHpBar.localScale = new Vector3 ((float)status.nowHp / status.maxHp,1,1);
			heroHpText.text = status.nowHp + "/" + status.maxHp;
		}
	}

	public void AtkStop(){
		atkWaitTime = 0;
	}
}
