using UnityEngine;

/// <summary>
/// Hides itself when SelfClose is called.
/// </summary>
public class HitEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SelfClose(){
		gameObject.SetActive (false);
	}
}
