/*
 * Exit point. When the hero touches it, it clears enemies at once and, after 0.1 seconds, stores
 * its pointNumber in GameMaster.s_floorInt and loads the Home scene.
 */
using UnityEngine;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

public class TranditionPoint : MonoBehaviour {


	bool isTranditionEnable;
	Vector2 vec;
	public int pointNumber;

	public void SetDisable() {
		isTranditionEnable = false;
	}

	void OnTriggerEnter2D(Collider2D col) {
		if(col.tag == "Hero") {
			isTranditionEnable = false;

			Invoke ("Trandition", 0.1f);
			GameMaster.ResetEnemyObject();
		}
	}

	void Trandition() {
		GameMaster.s_floorInt = pointNumber;
		UnitySceneManager.LoadScene("Home");
		SoundManager.Instance.PlaySE(11);
	}
}
