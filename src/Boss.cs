/*
 * Boss behaviour for an object that also carries an Enemy. The first contact with the Hero stops
 * movement and plays bossString. Once hp reaches zero, it plays bossEndString a single time. On
 * the first defeat of this bossNumber, it also records the win, sets eventRank, drops a red
 * crystal and saves.
 */
using UnityEngine;

public class Boss : MonoBehaviour {

	public int bossNumber;

	[Multiline]
	public string[] bossString;
	[Multiline]
	public string[] bossEndString;

	bool isTalked;
	bool isDeathTalked;

	EnemyStatus selfStatus;

	void Awake () {
		selfStatus = GetComponent<Enemy> ().status;
	}

	void Start(){
		selfStatus.BossInit ();
		GetComponent<Enemy> ().maxHp = selfStatus.hp;
	}
	
	// Update is called once per frame
	void Update () {

		if (selfStatus.hp <= 0 && !isDeathTalked) {
			isDeathTalked = true;

			CommonCanvas.ShakeDisplay ();
			CommonCanvas.s_commonCanvas.textBox.GetText (bossEndString);
			SoundManager.Instance.PlaySE (9);

			// A flag of 0 means this boss has never been beaten in this save, so setting it to 1
			// keeps the crystal drop and the eventRank change to one time per save.
			if (SaveData.Instance.bossCrystalBoolIntList [bossNumber] == 0) {
				SaveData.Instance.bossCrystalBoolIntList [bossNumber] = 1;
				SaveData.Instance.eventRank = bossNumber;

				GameObject rCrystal = Instantiate (CommonCanvas.s_commonCanvas.redCrystal);
				rCrystal.transform.position = transform.position;

				SaveData.Instance.Save ();
			}
		}
	}

	public void BossTalk(){
		CommonCanvas.ShakeDisplay ();
		Hero.s_hero.touchPoint.MoveStopOnly ();

		CommonCanvas.s_commonCanvas.textBox.GetText (bossString);
		SoundManager.Instance.PlaySE (13);
	}

	void OnTriggerEnter2D(Collider2D col) {
		if (col.tag == "Hero" && !isTalked) {
			isTalked = true;
			BossTalk ();
		}
	}
}
