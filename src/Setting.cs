/*
 * Every volume change goes through Level and Step, so a stored volume always lands on a tenth and
 * the text shows the same 0 to 10 step.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 音量の設定（0〜10 で表示）。データ消去のボタンは Hero.Reset に直結。
/// </summary>
public class Setting : MonoBehaviour
{
	public Text bgmText;
	public Text seText;

	public void Init() {
		ShowVolume();
		gameObject.SetActive(true);
	}

	public void ChangeBGM(int step) {
		SoundManager.Instance.volume.BGM = Step(SoundManager.Instance.volume.BGM, step);
		SoundManager.Instance.PlaySE(0);
		ShowVolume();
	}

	public void ChangeSE(int step) {
		SoundManager.Instance.volume.SE = Step(SoundManager.Instance.volume.SE, step);
		SoundManager.Instance.PlaySE(0);
		ShowVolume();
	}

	// step 段（1段 = 0.1）動かして 0〜1 に収める
	float Step(float volume, int step) {
		// Example: BGM 0.74 is level 7, and step +1 gives 8 and stores 0.8; from level 10, step +1
		// clamps to 10 and stays at 1.0.
		return Mathf.Clamp(Level(volume) + step, 0, 10) / 10f;
	}

	// 0〜1 の音量を 0〜10 の段に（四捨五入）
	int Level(float volume) {
		return (int)(volume * 10 + 0.5f);
	}

	void ShowVolume() {
		bgmText.text = Level(SoundManager.Instance.volume.BGM) + string.Empty;
		seText.text = Level(SoundManager.Instance.volume.SE) + string.Empty;
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}
}
