/*
 * Base class for talking characters. Awake hides the NPC unless SaveData's eventRank lies in the
 * range [tojyoEventRank, sayonaraEventRank), then loads its sprite sheet from Resources. On
 * touching the Hero, it picks its facing from the Hero's position and calls HitedHero, which
 * subclasses override. Changer steps the walk animation.
 */
using UnityEngine;

public class NPC : MonoBehaviour {
	
	const float HERO_HANI = 0.7f;//当たり判定

	public int tojyoEventRank = 0;

	public int sayonaraEventRank = 99;

	public string npcImageName;

	public int defaultStateNumber;

	[HideInInspector]
	public Sprite[] charaImageList = new Sprite[12];

	[Multiline]
	public string[] talkList;

	int[] walkFrameList = new int[]{ 1, 0, 1, 2 };

	bool isHitedHero;
	bool isTalking;
	SpriteRenderer sp;
	int spriteNum;
	int stateNumber;

	public void Awake(){
		
		// With the defaults 0 and 99, the NPC stays visible for eventRank values 0 through 98.
		if (tojyoEventRank > SaveData.Instance.eventRank) {
			gameObject.SetActive (false);
		}
		if (sayonaraEventRank <= SaveData.Instance.eventRank) {
			gameObject.SetActive (false);
		}

		sp = transform.FindChild ("NPCImage").GetComponent<SpriteRenderer> ();

		if (npcImageName == string.Empty) {
			npcImageName = "000";
		}

		charaImageList = Resources.LoadAll<Sprite> ("NPC/" + npcImageName);

		Init ();

	}

	void OnCollisionEnter2D(Collision2D col) {
		if (col.gameObject.tag == "Hero") {
		//共通処理

			//あいている座標を入れ込み
			TouchPoint.s_clickVec = new Vector2 (N.NUM_100, N.NUM_100);
			
			// The angle is measured from this NPC toward the Hero, and each 90° quadrant selects a
			// row offset of 0, 3, 6 or 9 in the sprite sheet.
			float result = GetAim (transform.position,TouchPoint.s_heroVec);

			if (result < -45 && result > -135) {
				stateNumber = 0;
			} else if (result <= -135 || result >= 135) {
				stateNumber = 3;
			} else if (result > 45 && result < 135) {
				stateNumber = 9;
			} else if (result <= 45 && result >= -45) {
				stateNumber = 6;
			}

		//個別処理
			HitedHero ();
		}
	}

	void Init(){
		stateNumber = defaultStateNumber;
	}

	public virtual void HitedHero(){
		CommonCanvas.s_commonCanvas.textBox.GetText (talkList);
	}

	public float GetAim(Vector2 p1, Vector2 p2){
		float dx = p2.x - p1.x;
		float dy = p2.y - p1.y;
		float rad = Mathf.Atan2(dy, dx);
		return rad * Mathf.Rad2Deg;
	}

	public void Changer(){
		// walkFrameList cycles frames 1, 0, 1, 2 within the row chosen by stateNumber.
		sp.sprite = charaImageList [walkFrameList [spriteNum] + stateNumber];
		if (spriteNum < 3) {
			spriteNum++;
		} else {
			spriteNum = 0;
		}
	}

}
