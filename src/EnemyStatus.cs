/*
 * A serializable enemy stat block. Init fills it from a template status for normal spawns, and
 * EventInit fills it scaled by a rate. BossInit only sets the boss flag, and each init clears that
 * flag.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyStatus{

	public int zokuseiNum;

	public int defaultHp = 10;
	[HideInInspector]
	public long hp = 10;

	public int atk = 1;
	public int def;
	public float speed = 1.0f;
	public int luck = 1;
	public int exp = 3;
	public int coin = 3;

	[HideInInspector]
	public bool bossBool = false;

	public void Init(EnemyStatus getStatus){

		// When CommonCanvas.isUraBool is set, hp is multiplied by 80, atk and def by 100 and luck
		// by 30, while exp, coin and speed stay unscaled.
		if (CommonCanvas.isUraBool) {
			defaultHp = getStatus.defaultHp * 80;
			atk = getStatus.atk * 100;
			def = getStatus.def * 100;
			speed = getStatus.speed;
			luck = getStatus.luck * 30;
		} else {
			defaultHp = getStatus.defaultHp;
			atk = getStatus.atk;
			def = getStatus.def;
			speed = getStatus.speed;
			luck = getStatus.luck;
		}

		zokuseiNum = getStatus.zokuseiNum;

		hp = defaultHp;
		exp = getStatus.exp;
		coin = getStatus.coin;

		bossBool = false;
	}

	public void EventInit(EnemyStatus getStatus,int rate){

		zokuseiNum = getStatus.zokuseiNum;

		// Example with rate 2 and template defaultHp 10 and exp 3: hp is 10*2*1.5 = 30 and exp is
		// (int)(3*2*1.3) = 7.
		defaultHp = (int)(getStatus.defaultHp * rate * 1.5f);
		hp = defaultHp;
		atk = getStatus.atk * rate;
		def = getStatus.def * rate;
		speed = getStatus.speed;
		luck = getStatus.luck * rate;
		exp = (int)(getStatus.exp * rate * 1.3f);
		coin = getStatus.coin * rate;

		bossBool = false;
	}

	public void CopyStatus(EnemyStatus originalStatus){
		zokuseiNum = originalStatus.zokuseiNum;
	}

	public void BossInit(){
		bossBool = true;
	}
}
