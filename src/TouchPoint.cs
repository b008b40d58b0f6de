/*
 * A tap-to-move controller on the Hero. LateUpdate turns a held mouse press into a world-space
 * target, shows a marker there and picks a facing row. FixedUpdate then moves toward the target
 * until a collision or a stop call sets isHited. It publishes the Hero's position and last target
 * in static fields that NPC uses. Init must run before the first LateUpdate, because Init creates
 * the marker.
 */
using UnityEngine;
using System.Collections;

public class TouchPoint : MonoBehaviour {

	public GameObject nextPointPrefab;

	/// <summary>
	/// This field is static, so the marker is shared by all instances and outlives scene loads
	/// through DontDestroyOnLoad.
	/// </summary>
	static GameObject nextPointObject;

	Vector2 vec;

	public static Vector2 s_clickVec;
	public static Vector2 s_heroVec;

	[HideInInspector]
	public int stateNumber;

	bool isHited;
	SpriteRenderer sp;
	int spriteNum;
	Sprite[] charaImageList;

	float speed = 6f;

	int[] walkFrameList = new int[]{ 1, 0, 1, 2 };

	void Awake(){
		charaImageList = Resources.LoadAll<Sprite> ("Hero/hero");
	}

	public void Init(){
		sp = transform.FindChild ("HeroImage").GetComponent<SpriteRenderer> ();

		s_heroVec = transform.position;
		s_clickVec = transform.position;

		isHited = true;

		//矢印的なの
		nextPointObject = Instantiate (nextPointPrefab);
		nextPointObject.SetActive (false);
		DontDestroyOnLoad (nextPointObject);
	}

	public void MoveSpeedInit(float getSpeed){
			// The result replaces the starting speed of 6 and never exceeds N.NUM_18.
			float calcSpeed = N.NUM_9 + getSpeed / N.NUM_18;
			speed = Mathf.Min (calcSpeed,N.NUM_18);
	}
	
	void FixedUpdate () {
		if (!isHited && !CommonCanvas.isSomeThingPanelOpen) {
			// speed / 100 is the distance moved per physics step, so the default 6 moves 0.06
			// units per step. Within 0.3 units the marker hides, but isHited stays false.
			transform.position = Vector2.MoveTowards(transform.position, new Vector2(vec.x,vec.y), speed / 100);
			if (Vector2.Distance (transform.position, vec) < 0.3f) {
				nextPointObject.SetActive (false);


			}

		} else {
			if (nextPointObject != null) {
				nextPointObject.SetActive (false);
			}
		}
	}

	void LateUpdate(){
		s_heroVec = transform.position;
		// Holding the press re-aims every frame, using the same quadrant split as NPC but measured
		// from the Hero toward the target.
		if (Input.GetMouseButton (0) && !CommonCanvas.isSomeThingPanelOpen) {
			vec = Camera.main.ScreenToWorldPoint(Input.mousePosition);	
			s_clickVec = vec;

			nextPointObject.transform.position = vec;
			nextPointObject.SetActive (true);

			float result = GetAim (transform.position,vec);

			if (result < -45 && result > -135) {
				stateNumber = 0;
			} else if (result <= -135 || result >= 135) {
				stateNumber = 3;
			} else if (result > 45 && result < 135) {
				stateNumber = 9;
			} else if (result <= 45 && result >= -45) {
				stateNumber = 6;
			}

			isHited = false;
		}
	}
			
	public void MoveStop(){
		stateNumber = 0;
		isHited = true;
	}

	public void MoveStopOnly(){
		isHited = true;
	}

	public void WaitHero(){
		StartCoroutine ("WaitHeroCol");
	}

	/// <summary>
	/// After 0.2 seconds, this stops movement and clears the panel-open flag, so input and attacks
	/// resume.
	/// </summary>
	IEnumerator WaitHeroCol(){
		yield return new WaitForSeconds (0.2f);
		isHited = true;
		CommonCanvas.isSomeThingPanelOpen = false;
	}

	void OnCollisionEnter2D(Collision2D col) {
		isHited = true;
	}

	public bool GetHitStatus(){
		return isHited;
	}

	public float GetAim(Vector2 p1,Vector2 p2){

		float dx = p2.x - p1.x;
		float dy = p2.y - p1.y;

		float rad = Mathf.Atan2(dy, dx);//y, x

		return rad * Mathf.Rad2Deg;
	}

	public void Changer(){
		sp.sprite = charaImageList [walkFrameList [spriteNum] + stateNumber];
		if (spriteNum < 3) {
			spriteNum++;
		} else {
			spriteNum = 0;
		}
	}

}
