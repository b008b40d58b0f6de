/*
 * Init sets and saves openReviewBoolInt before showing, so the request counts as made even if the
 * player only closes it; PressReview opens the store page and then closes the same way.
 */
using UnityEngine;

/// <summary>
/// レビューのお願い（村長、ランク3）。一度出したら記録して、次からは村長の話が進む。
/// </summary>
public class ReviewPanel : MonoBehaviour
{
	const string STORE_LINK = "https://play.google.com/store/apps/details?id=com.example.yupara";	// CommonCanvas.OpenSns と同じ

	public void Init() {
		SavableSingleton<SaveData>.Instance.openReviewBoolInt = 1;
		SavableSingleton<SaveData>.Instance.Save();
		gameObject.SetActive(true);
	}

	public void PressReview() {
		Application.OpenURL(STORE_LINK);
		SelfClose();
	}

	public void SelfClose() {
		SoundManager.Instance.PlaySE(1);
		Hero.s_hero.touchPoint.WaitHero();
		gameObject.SetActive(false);
	}
}
