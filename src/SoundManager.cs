/*
 * Awake keeps only the first instance: a later copy destroys its own GameObject, and the kept one
 * is marked DontDestroyOnLoad. Instance falls back to FindObjectOfType when nothing has registered
 * yet. Update copies volume onto both AudioSources every frame, so changing the Volume fields is
 * enough to change loudness.
 */
using UnityEngine;

/// <summary>
/// BGMとSEを鳴らす。最初の一つだけがシーンを超えて残る。
/// </summary>
public class SoundManager : MonoBehaviour
{
	[System.Serializable]
	public class Volume
	{
		public float BGM = 1f;
		public float SE = 1f;
	}

	public AudioClip[] bgmList;
	public AudioClip[] seList;
	public AudioSource bgmSource;
	public AudioSource seSource;
	public Volume volume;

	static SoundManager s_instance;

	// 最初に聞かれた時か、持っていたものが破棄された時にシーンから探す
	public static SoundManager Instance {
		get {
			if (s_instance == null) {
				s_instance = FindObjectOfType<SoundManager> ();
			}
			return s_instance;
		}
	}

	void Awake(){
		if (s_instance != null && s_instance != this) {
			Destroy (gameObject);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad (gameObject);
	}

	void Update(){
		bgmSource.volume = volume.BGM;
		seSource.volume = volume.SE;
	}

	public void PlayBGM(int n){
		// 同じ曲が鳴っていれば最初からにしない
		if (bgmSource.clip == bgmList [n] && bgmSource.isPlaying) {
			return;
		}
		bgmSource.clip = bgmList [n];
		bgmSource.loop = true;
		bgmSource.Play ();
	}

	public void PlaySE(int n){
		seSource.PlayOneShot (seList [n]);
	}
}
