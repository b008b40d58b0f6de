/*
 * Panel that offers a rewarded video. Init opens it with sound 3, SelfClose closes it with sound
 * 1, and DougaStart hands off to HomeMaster.ShowRewardedAd and hides the panel without a sound.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Advertisements;

public class DougaPanel : MonoBehaviour
{
		public Button yesButton;
		public Button noButton;

		public void Init() {
				CommonCanvas.isSomeThingPanelOpen = true;
				SoundManager.Instance.PlaySE(3);
				gameObject.SetActive(true);
		}

		public void SelfClose() {
				CommonCanvas.isSomeThingPanelOpen = false;
				SoundManager.Instance.PlaySE(1);
				gameObject.SetActive(false);
		}

		public void DougaStart() {
			FindObjectOfType<HomeMaster>().ShowRewardedAd();
				CommonCanvas.isSomeThingPanelOpen = false;
				gameObject.SetActive(false);
		}
}
