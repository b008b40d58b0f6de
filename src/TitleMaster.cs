/*
 * Title scene that moves on after one second. It loads the "Prologe" scene while firstGame is 0
 * and the "Home" scene otherwise.
 */
using UnityEngine;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

public class TitleMaster : MonoBehaviour {

    void Awake()
    {
    }

	// Use this for initialization
	void Start () {
		Invoke("MoveGameScene", 1.0f); 
	}
	
	void MoveGameScene() {
		if (SavableSingleton<SaveData>.Instance.firstGame == 0) {
			UnitySceneManager.LoadSceneAsync("Prologe");
		}
		else {
			UnitySceneManager.LoadSceneAsync("Home");
		}
	}
}
